using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MetroWindowSize : MonoBehaviour
{
	private float startWidth;
	private float aspectRatio;

	/// <summary>
	/// Collected once in Start; buttons created later are never rescaled.
	/// </summary>
	private List<GameObject> buttonList = new List<GameObject>();

	public virtual void Start ()
	{
		startWidth = Screen.width;

		GameObject[] colorButtons = GameObject.FindGameObjectsWithTag("ColorButton");
		// Each tag must match an object, or a null enters the list and the resize loop throws.
		GameObject newButton = GameObject.FindGameObjectWithTag("NewButton");
		GameObject playbackMode = GameObject.FindGameObjectWithTag("PlaybackMode");
		GameObject playButton = GameObject.FindGameObjectWithTag("PlayButton");
		GameObject screenShot = GameObject.FindGameObjectWithTag("CaptureScreenshot");
		GameObject loadButton = GameObject.FindGameObjectWithTag("LoadButton");

		buttonList.Add(newButton);
		buttonList.Add(playbackMode);
		buttonList.Add(playButton);
		buttonList.Add(screenShot);
		buttonList.Add(loadButton);

		foreach (GameObject c in colorButtons)
			buttonList.Add(c);
	}

	public virtual void ResizeUIButtons()
	{
		// For example, 1600x900 gives 1.78, so a button with x scale 0.1 gets y scale 0.178.
		aspectRatio = (float)Screen.width / Screen.height;

		foreach (GameObject gameObject in buttonList)
		{
			var scale = gameObject.transform.localScale.x;
			var newScale = scale * aspectRatio;
			Vector3 localScale = gameObject.transform.localScale;
			localScale.y = newScale;
			gameObject.transform.localScale = localScale;
		}
	}

	public virtual void Update()
	{
		// Only width changes trigger a rescale; a height-only change leaves buttons as they are.
		if (startWidth != Screen.width)
		{
			ResizeUIButtons();
			startWidth = Screen.width;
		}
	}
}
