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
	/// Always opens slot 3, whatever tile this script sits on.
	/// </summary>
	public virtual void OnMouseUp()
	{
		// set the current slot
		PlayerPrefs.SetInt("Current Slot", 3);

		Application.LoadLevel("test");
	}
}
