/*
 * Holds the shared state for the scene: button-blocking flags, the current and backup colour, the
 * camera's maximum zoom, gesture flags, and references to three UI buttons. Update runs each
 * frame; it syncs the purchase state from PlayerPrefs and clears the no* flags once half a second
 * has passed since newCouter last changed. FaceTouch sets those flags and bumps newCouter on each
 * face tap. The coroutines toggle the three button components.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GlobalVariables : MonoBehaviour
{
	public bool sideTouched;
	public bool gridOn;
	public bool tutorialOn;
	public bool finishedTutorial;

	public bool noWindow;

	public bool noDel;
	public bool noPlay;
	public bool noColSel;
	public bool noHelp;
	public bool noHelpWindow;
	public bool noSave;
	public bool noSaveWindow;
	public bool noUnlockWindow;
	public bool noMenu;
	public bool noMenuWindow;

	public bool isSceneLoaded;
	public bool isColoursBought;
	public bool isDeleteOrUnlock;

	public bool isdeleting;

	/// <summary>
	/// Update compares these two each frame to detect a new bump of newCouter.
	/// </summary>
	public int oldCouter;
	public int newCouter;

	/// <summary>
	/// Time of the last detected newCouter change.
	/// </summary>
	private float delay;

	public string currentColor;
	/// <summary>
	/// Last colour without the "s" prefix, kept while an "s" colour is current.
	/// </summary>
	private string bckColor;

	public bool isPanning;
	public bool isZooming;
	public bool isRotating;

	public float maxCamSize;

	private RestartBuild rb;
	private PlaybackMode pm;
	private HelpButton hb;

	public GlobalVariables()
	{
		currentColor = "Red";
		bckColor = "Red";
		maxCamSize = 20f;
	}

	public virtual void Awake()
	{
		isPanning = false;
		isZooming = false;
		isRotating = false;
		// Each tag must exist in the scene, otherwise FindGameObjectWithTag returns null and Awake
		// throws.
		rb = (RestartBuild) GameObject.FindGameObjectWithTag("NewButton").GetComponent(typeof(RestartBuild));
		pm = (PlaybackMode) GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode));
		hb = (HelpButton) GameObject.FindGameObjectWithTag("HelpButton").GetComponent(typeof(HelpButton));
	}

	public virtual void Update()
	{
		// A subscription counts as bought and takes precedence over the one-time purchase.
		if (PlayerPrefsX.GetBool("Subscription"))
		{
			isColoursBought = true;
		}
		else if (PlayerPrefsX.GetBool("ColourBought"))
		{
			// Only on the first frame that sees the purchase are colour buttons given
			// SetTextureSize(1); the flag set just after keeps this from repeating.
			if (!isColoursBought)
			{
				GameObject[] theColors = GameObject.FindGameObjectsWithTag("ColorButton");
				for (int i = 0; i < theColors.Length; i++)
				{
					if (theColors[i].GetComponent(typeof(ChangeColor)) != null)
					{
						((ChangeColor)theColors[i].GetComponent(typeof(ChangeColor))).SetTextureSize(1);
					}
				}
			}
			isColoursBought = true;
		}
		else
		{
			isColoursBought = false;
		}
		if (newCouter != oldCouter)
		{
			delay = Time.time;
		}
		oldCouter = newCouter;
		// With a bump at time 10.0, the flags are first cleared on a frame after 10.5. The window
		// flags are never cleared here.
		if (Time.time - delay <= 0.5f)
		{
		}
		else
		{
			noDel = false;
			noPlay = false;
			noColSel = false;
			noHelp = false;
			noSave = false;
			noMenu = false;
		}
	}

	/// <summary>
	/// The size is cut to an int, so 20.9 becomes 20.
	/// </summary>
	public virtual void SetMaxCamSize()
	{
		((RightClickZoom)GetComponent(typeof(RightClickZoom))).SetMaxSize((int)maxCamSize);
		((PinchZoom)GetComponent(typeof(PinchZoom))).SetMaxSize((int)maxCamSize);
	}

	public virtual void IncreaseMaxCamSize()
	{
		maxCamSize += 1;
		SetMaxCamSize();
	}

	public virtual void SetCurrentColor(string pColor)
	{
		// Example: with "Red" current, choosing "sX" saves "Red" as backup; choosing "sY" next
		// keeps "Red". pColor needs at least one character, or Substring throws.
		if (pColor.Substring(0, 1) == "s" && currentColor.Substring(0, 1) != "s")
		{
			bckColor = currentColor;
		}
		currentColor = pColor;
	}

	public virtual string GetCurrentColor()
	{
		return currentColor;
	}

	public virtual string GetBckColor()
	{
		return bckColor;
	}

	public virtual IEnumerator DisableUIButtons()
	{
		// Waits one frame before disabling the buttons.
		yield return null;
		rb.enabled = false;
		pm.enabled = false;
		hb.enabled = false;
	}

	public virtual IEnumerator EnableUIButtons()
	{
		rb.enabled = true;
		hb.enabled = true;
		// The playback button comes back one second after the other two.
		yield return new WaitForSeconds(1f);
		pm.enabled = true;
	}
}
