/*
 * A click on this object's GUI texture ends the tutorial by calling Stop on the Tutorial component
 * of GlobalVariables.
 */
using UnityEngine;

[System.Serializable]
public class SkipTutorial : MonoBehaviour {
	private GameObject global;
	
	public virtual void Start (){
		global = GameObject.Find("GlobalVariables");
	}
	public virtual void Update (){
		if(Input.GetMouseButtonDown(0) && guiTexture.HitTest(Input.mousePosition))
			global.GetComponent<Tutorial>().Stop();
	}
}
