/*
 * Handles a tap on this object's GUITexture: it raises the shared GlobalVariables window flags,
 * calls MoveOut on the "ConfirmDestroy"-tagged object, then either runs Explode or Unlock
 * depending on global.isDeleteOrUnlock. Explode scatters every "Cube"-tagged object outward from
 * the centre of their combined bounds, then asks RestartBuild on the "NewButton" object to spawn a
 * new build a second later and clears the flags. Unlock instead stores the "parentGate" preference
 * and clears the flags without touching the cubes. StopExplosion cuts a running Explode short,
 * destroys the cubes and spawns the new build. Awake must run first, because every other method
 * uses the references it caches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ConfirmDestroy : MonoBehaviour
{
	/// <summary>
	/// Object tagged "ConfirmDestroy"; each tap calls MoveOut on its MoveConfirm component.
	/// </summary>
	private GameObject confirm;

	private GlobalVariables global;

	private bool check;

	/// <summary>
	/// The "NewButton" object; Explode switches its LoadGUITexture off once the new build has
	/// spawned.
	/// </summary>
	private GameObject rb;

	public virtual void Awake()
	{
		confirm = GameObject.FindGameObjectWithTag("ConfirmDestroy");
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		rb = GameObject.FindGameObjectWithTag("NewButton");
	}

	public virtual void Unlock()
	{
		PlayerPrefsX.SetBool("parentGate", true);
		global.noWindow = false;
		global.isdeleting = false;
		global.noHelpWindow = false;
		global.noMenuWindow = false;
		global.noSaveWindow = false;
		global.noUnlockWindow = false;
		global.sideTouched = false;
	}

	public virtual IEnumerator StopExplosion()
	{
		// The running explosion is stopped by name, so its timers cannot spawn a second build.
		StopCoroutine("Explode");
		GameObject[] cubes = GameObject.FindGameObjectsWithTag("Cube");
		for (int i = 0; i < cubes.Length; i++)
		{
			UnityEngine.Object.Destroy(cubes[i]);
		}
		// Object.Destroy only takes effect after the current frame, so SpawnNew runs after this
		// short wait.
		yield return new WaitForSeconds(0.1f);
		((RestartBuild)GameObject.FindGameObjectWithTag("NewButton").GetComponent(typeof(RestartBuild))).SpawnNew();
	}

	public virtual IEnumerator Explode()
	{
		yield return new WaitForSeconds(0.25f);
		// Placeholder only; the loop below overwrites it with the centre of the cubes' bounds.
		Vector3 origin = new Vector3(0f, -0.5f, 0f);
		Vector3 maxxyz = Vector3.one * float.MinValue;
		Vector3 minxyz = Vector3.one * float.MaxValue;
		GameObject[] cubes = GameObject.FindGameObjectsWithTag("Cube");
		for (int i = 0; i < cubes.Length; i++)
		{
			// Bounds start from the extremes, so the box holds the cubes alone.
			if (!(cubes[i].renderer.bounds.max.x <= maxxyz.x))
			{
				maxxyz.x = cubes[i].renderer.bounds.max.x;
			}
			if (!(cubes[i].renderer.bounds.max.y <= maxxyz.y))
			{
				maxxyz.y = cubes[i].renderer.bounds.max.y;
			}
			if (!(cubes[i].renderer.bounds.max.z <= maxxyz.z))
			{
				maxxyz.z = cubes[i].renderer.bounds.max.z;
			}
			if (!(cubes[i].renderer.bounds.min.x >= minxyz.x))
			{
				minxyz.x = cubes[i].renderer.bounds.min.x;
			}
			if (!(cubes[i].renderer.bounds.min.y >= minxyz.y))
			{
				minxyz.y = cubes[i].renderer.bounds.min.y;
			}
			if (!(cubes[i].renderer.bounds.min.z >= minxyz.z))
			{
				minxyz.z = cubes[i].renderer.bounds.min.z;
			}
		}
		// Centre of the combined box: cubes spanning x from -1 to 3 give origin.x = 1. With no
		// cubes both loops are skipped and this value is never used.
		origin = (maxxyz + minxyz) / 2f;
		Vector3 loweredOrigin = origin;
		for (int n = 0; n < cubes.Length; n++)
		{
			Vector3 direction = cubes[n].transform.position - origin;
			// A cube centred exactly on origin would get a zero direction, so it is pushed away
			// from a point 0.5 lower instead. For example, a cube at origin (0,1,0) measured from
			// (0,0.5,0) gets direction (0,0.5,0) and moves straight up. Each further centred cube
			// lowers that point by another 0.5.
			if (direction == Vector3.zero)
			{
				loweredOrigin.y = loweredOrigin.y - 0.5f;
				direction = cubes[n].transform.position - loweredOrigin;
			}
			direction.Normalize();
			((MoveAwayFromOrigin)cubes[n].GetComponent(typeof(MoveAwayFromOrigin))).StartMoving(direction);
		}
		// Cubes fly for one second before the next build is spawned and the window flags are
		// released.
		yield return new WaitForSeconds(1f);
		((RestartBuild)GameObject.FindGameObjectWithTag("NewButton").GetComponent(typeof(RestartBuild))).SpawnNew();
		global.noWindow = false;
		global.noHelpWindow = false;
		global.noMenuWindow = false;
		global.noSaveWindow = false;
		global.noUnlockWindow = false;
		global.isdeleting = false;
		((LoadGUITexture)rb.GetComponent(typeof(LoadGUITexture))).SetTextureOff();
	}

	public virtual void Update()
	{
		// Reacts only to a left-button press whose position falls inside this GUITexture.
		if (Input.GetMouseButtonDown(0) && guiTexture.HitTest(Input.mousePosition))
		{
			global.noWindow = true;
			global.isdeleting = true;
			((MoveConfirm)confirm.GetComponent(typeof(MoveConfirm))).MoveOut();
			if (!global.isDeleteOrUnlock)
			{
				// Started by name so that StopExplosion's StopCoroutine("Explode") can halt it.
				StartCoroutine("Explode");
			}
			else
			{
				Unlock();
			}
		}
	}
}
