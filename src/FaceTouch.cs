/*
 * Turns a click or tap on this object's mesh into a face selection on ColorUVMap. The pointer
 * position is measured as a fraction of screen width and height and tested against UI regions that
 * depend on the platform layout and on whether colours are bought; a tap inside one of them
 * returns early. Otherwise it raises the GlobalVariables button-blocking flags and bumps
 * newCouter, which GlobalVariables.Update uses to release those flags half a second later. It then
 * raycasts and maps the hit triangle to a face.
 */
using System;
using UnityEngine;

[Serializable]
public class FaceTouch : MonoBehaviour
{
	private Camera cam;
	private ColorUVMap map;
	private GlobalVariables global;

	public virtual void Awake()
	{
		// Needs an object tagged MainCamera, a ColorUVMap on this object and an object named
		// GlobalVariables; if a lookup finds nothing, the chained GetComponent call throws.
		cam = (Camera) GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Camera));
		map = (ColorUVMap) GetComponent(typeof(ColorUVMap));
		global = (GlobalVariables) GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
	}

	public virtual void OnMouseDown()
	{
		Debug.Log(Input.mousePosition.y / Screen.height);
		Debug.Log(Input.mousePosition.x / Screen.width);
		// While the tutorial runs, taps are ignored before any flag or counter changes.
		if (global.tutorialOn) return;
		if (((ManagePlatform) global.gameObject.GetComponent(typeof(ManagePlatform))).layout == 0)
		{
			// Bottom strip under 12% of height: with colours bought the whole strip is rejected;
			// otherwise only the band between 35% and 70% of width is, so a tap at (0.5, 0.05)
			// returns while (0.2, 0.05) goes on.
			if (Input.mousePosition.y / Screen.height >= 0.12f) {} else
			{
				if (PlayerPrefsX.GetBool("ColourBought")) return;
				if (Input.mousePosition.x / Screen.width <= 0.35f) {} else if (Input.mousePosition.x / Screen.width >= 0.7f) {} else return;
			}
			// The right-edge band past 93.5% of width is rejected only when colours are bought and
			// the tap lies between 29% and 70% of height.
			if (Input.mousePosition.x / Screen.width <= 0.935f) {} else if (!PlayerPrefsX.GetBool("ColourBought")) {} else if (Input.mousePosition.y / Screen.height <= 0.29f) {} else if (Input.mousePosition.y / Screen.height >= 0.7f) {} else return;
			if (Input.mousePosition.x / Screen.width >= 0.073f) {} else if (Input.mousePosition.y / Screen.height <= 0.286f) {} else if (Input.mousePosition.y / Screen.height >= 0.785f) {} else return;
			// The top corners are rejected as well.
			if (Input.mousePosition.x / Screen.width <= 0.93f) {} else if (Input.mousePosition.y / Screen.height <= 0.88f) {} else return;
			if (Input.mousePosition.x / Screen.width >= 0.0756f) {} else if (Input.mousePosition.y / Screen.height <= 0.867f) {} else return;
		}
		else
		{
			if (Input.mousePosition.y / Screen.height >= 0.11f) {} else
			{
				if (PlayerPrefsX.GetBool("ColourBought")) return;
				if (Input.mousePosition.x / Screen.width <= 0.21f) {} else if (Input.mousePosition.x / Screen.width >= 0.915f) {} else return;
			}
			if (Input.mousePosition.y / Screen.height <= 0.89f) {} else return;
			if (Input.mousePosition.x / Screen.width <= 0.85f) {} else if (!PlayerPrefsX.GetBool("ColourBought")) {} else if (Input.mousePosition.y / Screen.height <= 0.29f) {} else if (Input.mousePosition.y / Screen.height >= 0.69f) {} else return;
		}
		// These flags are set before the raycast, so they hold even when nothing is hit.
		global.noDel = true;
		global.noPlay = true;
		global.noColSel = true;
		global.noHelp = true;
		global.noSave = true;
		global.noMenu = true;
		global.newCouter = global.newCouter + 1;
		RaycastHit hit = new RaycastHit();
		// A tap with two or more touches, such as a pinch, selects nothing.
		if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) && Input.touchCount < 2)
		{
			int tIndex = hit.triangleIndex;
			// Each pair of consecutive triangle indices stands for one face; any other index,
			// including -1 for a collider that is not a MeshCollider, selects nothing.
			if (tIndex == 0 || tIndex == 1)
			{
				map.HitFaceBack();
			}
			else if (tIndex == 2 || tIndex == 3)
			{
				map.HitFaceTop();
			}
			else if (tIndex == 4 || tIndex == 5)
			{
				map.HitFaceFront();
			}
			else if (tIndex == 6 || tIndex == 7)
			{
				map.HitFaceBottom();
			}
			else if (tIndex == 8 || tIndex == 9)
			{
				map.HitFaceRight();
			}
			else if (tIndex == 10 || tIndex == 11)
			{
				map.HitFaceLeft();
			}
		}
	}
}
