using UnityEngine;

[System.Serializable]
public class ZoomButton : MonoBehaviour {

	
	private Camera cam;
	public double dir=0.005f;
	// Use this for initialization
	public virtual void  Start (){
		cam = (Camera) GameObject.FindWithTag ("MainCamera").GetComponent (typeof(Camera));
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		if (Input.GetMouseButton (0) && guiTexture.HitTest(Input.mousePosition) ) {
		// The size changes by dir every frame the button is held, so dir's sign picks zoom in or
		// out; the clamp keeps it between 2 and 20.
		cam.orthographicSize = Mathf.Clamp((float)(cam.orthographicSize + dir), 2f, 20f);
		}
	}
}
