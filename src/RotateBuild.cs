/*
 * Spins the object tagged Build around its vertical axis while the primary button is dragged
 * horizontally over empty space. It does nothing while the shared GlobalVariables flags show a
 * side touch or the tutorial. A drag that passes over a collider stops rotating until the next
 * press.
 */
using System;
using UnityEngine;

[Serializable]
public class RotateBuild : MonoBehaviour
{
	private Transform target;
	private float distance;
	private float xSpeed;
	private float yRotation;
	private Vector3 lastPosition;
	private float mouseDistance;
	private bool trackMouse;
	private bool isRotating;
	private bool isPanning;
	private bool isZooming;
	private RaycastHit hit;
	private GlobalVariables global;
	
	public RotateBuild()
	{
		this.distance = 5f;
		this.xSpeed = 20f;
	}
	
	public virtual void Awake()
	{
		this.target = GameObject.FindGameObjectWithTag("Build").transform;
		this.global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return;
		}
		// Non-iPhone players use 30, giving 30*5*0.02 = 3 degrees per unit of Mouse X. iPhone
		// keeps 20, which gives 2 degrees.
		this.xSpeed = 30f;
	}
	
	public virtual void SetYRotation(int pVal)
	{
		this.yRotation = pVal;
	}
	
	public virtual void UpdateRotationAfterPlayback()
	{
		// Resyncs the stored angle with the object's current yaw, so the next drag continues from
		// there instead of snapping back to the old value.
		this.yRotation = this.target.eulerAngles.y;
	}
	
	public virtual void Update()
	{
		if (Input.GetButtonDown("Fire1")) {
			this.trackMouse = true;
			this.lastPosition = Input.mousePosition;
		}
		if (Input.GetButtonUp("Fire1")) {
			this.trackMouse = false;
			this.mouseDistance = 0;
		}
		if (this.trackMouse) {
			Vector3 cp = Input.mousePosition;
			this.mouseDistance += Mathf.Abs(cp.x - this.lastPosition.x);
			if (!(this.mouseDistance <= 1) && Input.touchCount <= 1 && !this.global.sideTouched && !this.global.tutorialOn) {
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if (!Physics.Raycast(ray, out this.hit, 1000f)) {
					this.yRotation += -Input.GetAxis("Mouse X") * this.xSpeed * this.distance * 0.02f;
					this.target.localRotation = Quaternion.Euler(0, this.yRotation, 0);
				} else {
					this.trackMouse = false;
				}
			}
			this.lastPosition = cp;
		}
	}
}
