/*
 * On start, finds the camera tagged renCam, sets its target texture to the currently active render
 * texture and gets back a new blank 500 by 500 texture.
 */
using UnityEngine;

[System.Serializable]
public class renderTest : MonoBehaviour {

	private Camera c;
	// Use this for initialization
	public virtual void  Start (){
		c = (Camera) GameObject.FindGameObjectWithTag("renCam").GetComponent("Camera");

		Texture2D tex = texturify(c);
	}

	// Update is called once per frame
	public virtual void  Update (){
		
	}

	public virtual Texture2D  texturify ( Camera cam  ){
		var currentRT = RenderTexture.active;

		cam.targetTexture = RenderTexture.active;
		Texture2D img= new Texture2D(500, 500); 
	return img;
	}
}
