/*
 * Spins this UI element 2 degrees about z each frame while its parent is active, so its speed
 * depends on frame rate.
 */
using System;
using UnityEngine;

[Serializable]
public class RotateIndicator : MonoBehaviour
{
	private Vector3 rot;
	public bool isStop;
	private float startTime;
	
	public RotateIndicator()
	{
	}
	
	public virtual void Start()
	{
		this.rot = Vector3.zero;
		this.startTime = Time.time;
	}
	
	public virtual void Update()
	{
		if (this.transform.parent.gameObject.activeSelf) {
			this.rot.z = this.rot.z + 2f;
			(this.gameObject.GetComponent(typeof(RectTransform)) as RectTransform).rotation = Quaternion.Euler(this.rot);
		}
	}
}
