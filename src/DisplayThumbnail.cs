/*
 * Shows the current save slot's stored grid image on the "LoadButton" GUITexture. UpdateTexture
 * reads a base64 string from PlayerPrefs under "<slot> Grid Image" and decodes it into a texture.
 * The first image is shown at once, followed by SaveButton.SaveComplete; later ones go to
 * SaveButton's CreatedTexture coroutine. A slot with no image shows the "New_Build" resource
 * instead.
 */
using System;
using UnityEngine;

[Serializable]
public class DisplayThumbnail : MonoBehaviour
{
	private GUITexture tex;

	private int slot;

	private SaveAndLoadBuild saveLoad;

	private Texture2D newTexture;

	private bool onStart;

	public DisplayThumbnail()
	{
		slot = 1;
		onStart = true;
	}

	public virtual void Start()
	{
		saveLoad = (SaveAndLoadBuild)GameObject.Find("GlobalVariables").GetComponent(typeof(SaveAndLoadBuild));
		tex = (GUITexture)GameObject.FindGameObjectWithTag("LoadButton").GetComponent(typeof(GUITexture));
		UpdateTexture();
	}

	public virtual void UpdateTexture()
	{
		slot = saveLoad.GetCurrentSlot();
		String base64ImageString = PlayerPrefs.GetString(slot + " Grid Image");
		// GetString returns an empty string for a missing key. onStart stays true in that case, so
		// the first image stored later is still shown directly.
		if (base64ImageString == string.Empty)
		{
			print("Loading from Resources " + slot);
			tex.texture = (Texture2D)Resources.Load("New_Build", typeof(Texture2D));
		}
		else
		{
			byte[] imagebytes = Convert.FromBase64String(base64ImageString);
			// The size is only a starting value; LoadImage replaces it with the decoded image's
			// size.
			newTexture = new Texture2D(Screen.width / 2, Screen.height / 2);
			newTexture.LoadImage(imagebytes);
			if (onStart)
			{
				ShowTexture();
				onStart = false;
			}
			else
			{
				MoveTexture();
			}
		}
	}

	public virtual void MoveTexture()
	{
		// Needs a SaveButton on this same GameObject.
		StartCoroutine(((SaveButton)GetComponent(typeof(SaveButton))).CreatedTexture(newTexture));
	}

	public virtual void ShowTexture()
	{
		tex.texture = newTexture;
		((SaveButton)GetComponent(typeof(SaveButton))).SaveComplete();
	}
}
