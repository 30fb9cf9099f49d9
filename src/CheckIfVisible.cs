using System;
using UnityEngine;

[Serializable]
public class CheckIfVisible : MonoBehaviour
{
	private Camera cam;
	private Vector3[] boundPoints;
	private Vector3[] viewPos;
	private GlobalVariables global;
	
	public CheckIfVisible ()
	{
		boundPoints = new Vector3[8];
		viewPos = new Vector3[8];
	}

	public virtual void Start()
	{
		cam = (Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera));
		global = (GlobalVariables)GameObject.Find ("GlobalVariables").GetComponent(typeof(GlobalVariables));
	}

	/// <summary>
	/// Tests all eight corners of the renderer's world bounds against the viewport, 0 to 1 on x and
	/// y. At the first corner outside, it asks for a larger camera size and returns false, so one
	/// call raises the size at most once.
	/// </summary>
	public virtual bool isInsideCamera()
	{
		boundPoints[0] = GetComponent<Renderer>().bounds.min;
		boundPoints[1] = GetComponent<Renderer>().bounds.max;
		boundPoints[2] = new Vector3(boundPoints[0].x, boundPoints[0].y, boundPoints[1].z);
		boundPoints[3] = new Vector3(boundPoints[0].x, boundPoints[1].y, boundPoints[0].z);
		boundPoints[4] = new Vector3(boundPoints[1].x, boundPoints[0].y, boundPoints[0].z);
		boundPoints[5] = new Vector3(boundPoints[0].x, boundPoints[1].y, boundPoints[1].z);
		boundPoints[6] = new Vector3(boundPoints[1].x, boundPoints[0].y, boundPoints[1].z);
		boundPoints[7] = new Vector3(boundPoints[1].x, boundPoints[1].y, boundPoints[0].z);

		for(int i = 0; i<8; i++)
		{
			// If no camera was found, viewPos keeps its old values, at first all zero, and these
			// pass the range check.
			if(cam != null) // a check to ensure the camera had been found
			{
				viewPos[i] = cam.WorldToViewportPoint(boundPoints[i]);   // determines where this point would be in the rendered camera space. In this space x=0 represents the left side, x=1 the rigth, y=0 the bottom and y=1 the top.
			}
			
			if(viewPos[i].x < 0 || viewPos[i].x > 1 || viewPos[i].y < 0 || viewPos[i].y > 1)  //if any of the calculated positions is out of camera screen, the object ain't visible
			{
				global.IncreaseMaxCamSize();
				return false;
			}
		}
		return true; //if no false had been returned the object must be visible in camera
	}
}
