/*
 * Zooms the orthographic camera while the secondary button is held and dragged vertically over
 * empty space. A drag that passes over a collider stops zooming until the button is pressed again.
 */
using System;
using UnityEngine;

[Serializable]
public class RightClickZoom : MonoBehaviour
{
	private Camera cam;
	private float yDistance;
	private Vector3 lastPosition;
	private float mouseDistance;
	private bool trackMouse;
	private RaycastHit hit;
	/// <summary>
	/// Upper clamp for orthographicSize, 20 unless SetMaxSize changes it. The lower clamp is fixed
	/// at 2.
	/// </summary>
	private float maxSize;
	private GlobalVariables global;
	
	public RightClickZoom()
	{
		this.maxSize = 20f;
	}
	
	public virtual void Start()
	{
		this.global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		this.cam = (Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera));
	}
	
	public virtual void SetMaxSize(int pSize)
	{
		this.maxSize = pSize;
	}
	
	public virtual void Update()
	{
		if (Input.GetButtonDown("Fire2")) {
			this.trackMouse = true;
			this.lastPosition = Input.mousePosition;
		}
		if (Input.GetButtonUp("Fire2")) {
			this.trackMouse = false;
			// The reset means each new press must travel more than one pixel before zooming
			// starts.
			this.mouseDistance = 0;
		}
		if (this.trackMouse) {
			Vector3 cp = Input.mousePosition;
			this.mouseDistance += Mathf.Abs(cp.y - this.lastPosition.y);
			this.yDistance = 0;
			this.lastPosition = cp;
			if (!(this.mouseDistance <= 1) && Input.touchCount <= 1 && !this.global.sideTouched) {
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if (!Physics.Raycast(ray, out this.hit, 1000f)) {
					this.yDistance += -Input.GetAxis("Mouse Y");
					// yDistance was cleared this frame, so each step uses only this frame's Mouse
					// Y. Example: Mouse Y of 1 shrinks the size by 0.7, from 10 to 9.3, zooming
					// in.
					this.cam.orthographicSize = Mathf.Clamp(this.cam.orthographicSize + 0.7f * this.yDistance, 2f, this.maxSize);
				} else {
					this.trackMouse = false;
				}
			}
		}
	}
}
