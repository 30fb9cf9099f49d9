/*
 * Sets the object's x and y scale from a zoom fraction, with 0 giving the largest size.
 */
using UnityEngine;

[System.Serializable]
public class ZoomBG : MonoBehaviour {

	private bool adjustScale;
	private int dir=-1;
	
	private float maxSize = 5f;
	private float minSize = 1f;

	// Use this for initialization
	public virtual void  Start (){

		print ("Size : " + (minSize + (maxSize - minSize) * 0.89f));
	}


	public virtual void  Zoom ( float percent  ){
		
		// Inverted, percent 0.25 gives 1 + 4 * 0.75 = 4; the clamp holds values outside 0 to 1
		// within 1 to 5.
		percent = 1f-percent;
		float scale = (minSize + (maxSize - minSize) * percent);
		float currentScale = Mathf.Clamp(scale,minSize,maxSize);
		Vector3 newScale = transform.localScale;
		newScale.x = newScale.y = currentScale;
		transform.localScale = newScale;
	}

	public virtual void  StopZoom (){
		adjustScale = false;
	}
}
