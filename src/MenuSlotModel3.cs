using UnityEngine;
using System;

[Serializable]
public class MenuSlotModel3 : MonoBehaviour
{
	// Use this for initialization
	public virtual void Start()
	{

	}

	// Update is called once per frame
	public virtual void Update()
	{

	}

	/// <summary>
	/// Also opens slot 3; this tile and the MenuSlot2 tile load the same save.
	/// </summary>
	public virtual void OnMouseUp()
	{
		// set the current slot
		PlayerPrefs.SetInt("Current Slot", 3);

		Application.LoadLevel("test");
	}
}
