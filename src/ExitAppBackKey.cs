/*
 * Defines a component whose per-frame Update has an empty body.
 */
using System;
using UnityEngine;

[Serializable]
public class ExitAppBackKey : MonoBehaviour
{
	public virtual void Update()
	{
	}
}
