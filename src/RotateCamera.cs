/*
 * Orbits this camera while the right mouse button is held. Update tracks the button, and
 * LateUpdate turns horizontal mouse motion into yaw with a fixed 30 degree pitch.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Camera-Control/Mouse Orbit")]
public class RotateCamera : MonoBehaviour
{
	public Transform target;
	public float distance;
	public float xSpeed;
	public bool rightclicked;
	private float yPos;
	private float x;
	
	public RotateCamera()
	{
		this.distance = 5f;
		this.xSpeed = 125f;
		this.yPos = 3f;
	}
	
	public virtual void Start()
	{
		Vector3 angles = this.transform.eulerAngles;
		this.x = angles.y;
	}
	
	public virtual void Update()
	{
		if (Input.GetMouseButtonDown(1)) {
			this.rightclicked = true;
		}
		if (Input.GetMouseButtonUp(1)) {
			this.rightclicked = false;
		}
	}
	
	public virtual void UpdateTarget()
	{
		this.target = GameObject.FindGameObjectWithTag("Build").transform;
	}
	
	public virtual void MoveUp()
	{
	}
	
	public virtual void LateUpdate()
	{
		// A target must be assigned, either here or through UpdateTarget. It only gates the orbit,
		// since positions are computed around the world origin.
		if (this.target && this.rightclicked) {
			this.x += Input.GetAxis("Mouse X") * this.xSpeed * this.distance * 0.02f;
			print("x is: " + this.x);
			Quaternion rotation = Quaternion.Euler(30, this.x, 0);
			// Yaw moves 125*5*0.02 = 12.5 degrees per Mouse X unit. The offset (0.5, 3, -7) is
			// rotated, and then y is forced back to 3.
			Vector3 position = rotation * new Vector3(0.5f, this.yPos, -2 - this.distance);
			position.y = this.yPos;
			this.transform.rotation = rotation;
			this.transform.position = position;
		}
	}
}
