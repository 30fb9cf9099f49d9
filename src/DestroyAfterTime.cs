/*
 * Destroys its own GameObject once the public time, 0.5 seconds unless set otherwise, has passed
 * after Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DestroyAfterTime : MonoBehaviour
{
	public float time;

	public DestroyAfterTime()
	{
		time = 0.5f;
	}

	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(time);
		UnityEngine.Object.Destroy(gameObject);
	}
}
