/*
 * Lays out this screen's GUITexture buttons for the platform flags and the current screen
 * orientation, and shows or hides them depending on whether the tutorial for the current save slot
 * is finished. Awake finds every control by tag or name, fills buttonList, loads textures and
 * sizes the buttons, then calls ChangeLayout and starts CheckOrientation. CheckOrientation polls
 * the screen shape each frame and calls ChangeLayout again when it flips between landscape and
 * portrait. ChangeLayout places controls in 0–1 screen units with heights multiplied by the aspect
 * ratio, and hands the menu button or the unlock-colour button to coroutines while chkForSaveAni
 * or the tutorial flag is set. ScaleConfirmDestroy sizes the confirm-destroy dialog after every
 * layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ManagePlatform : MonoBehaviour
{
	/// <summary>
	/// Platform switches that Awake branches on to enable platform components, hide controls and
	/// pick a scaling routine; only is_kinder is assigned in this class, to true in Awake.
	/// </summary>
	private bool is_iOS;
	private bool is_Android;
	private bool is_Metro;
	private bool is_WP8;
	private bool is_kinder;
	/// <summary>
	/// Filled once in Awake and used directly afterwards, so each tagged object must exist and be
	/// active when Awake runs, since tag lookups only find active objects.
	/// </summary>
	private GameObject menuButton;
	private GameObject newButton;
	private GameObject playBackMode;
	private GameObject playButton;
	private GameObject captureButton;
	private GameObject saveButton;
	private GameObject loadButton;
	private GameObject helpButton;
	private GameObject centerizeButton;
	private GameObject unlColour;
	private GameObject skipButton;
	private GameObject confirmDestroy;
	private GameObject uName;
	[NonSerialized]
	private static DeviceOrientation orientation;
	/// <summary>
	/// 0 means landscape (width &gt;= height) and 1 means portrait; written by ChangeLayout and
	/// CheckOrientation, read by the two waiting coroutines.
	/// </summary>
	public int layout;
	/// <summary>
	/// Set from outside this class; while true, ChangeLayout leaves the menu button alone and
	/// waitingToChangeMenu applies its size and position once it turns false.
	/// </summary>
	public bool chkForSaveAni;
	/// <summary>
	/// Its on-screen rect is the reference for sizing and placing unlColour.
	/// </summary>
	private GameObject stickerLocked;
	private GlobalVariables global;
	/// <summary>
	/// Buttons whose textures are loaded and, on iOS, Android and Metro, whose scales are set; the
	/// order follows Awake's Add calls.
	/// </summary>
	private List<GameObject> buttonList;
	/// <summary>
	/// Screen.width / Screen.height; multiplying a y scale by it turns a width fraction into an
	/// equal-length height fraction.
	/// </summary>
	private float aspectRatio;

	public ManagePlatform()
	{
		// Created here so Awake can add to it straight away.
		this.buttonList = new List<GameObject>(); //list of buttons
	}

	public virtual void Awake()
	{
		layout = 0;
		chkForSaveAni = false;
		// Forces the kinder branch below, which hides the grid, capture and load buttons and keeps
		// them out of buttonList.
		is_kinder = true;
		menuButton = GameObject.FindGameObjectWithTag("MenuButton");
		newButton = GameObject.FindGameObjectWithTag("NewButton");
		playBackMode = GameObject.FindGameObjectWithTag("PlaybackMode");
		playButton = GameObject.FindGameObjectWithTag("PlayButton");
		captureButton = GameObject.FindGameObjectWithTag("CaptureScreenshot");
		loadButton = GameObject.FindGameObjectWithTag("LoadButton");
		saveButton = GameObject.FindGameObjectWithTag("SaveButton");
		helpButton = GameObject.FindGameObjectWithTag("HelpButton");
		confirmDestroy = GameObject.FindGameObjectWithTag("ConfirmDestroy");
		centerizeButton = GameObject.FindGameObjectWithTag("centerize");
		skipButton = GameObject.FindGameObjectWithTag("skipButton");
		unlColour = GameObject.FindGameObjectWithTag("colunl");
		uName = GameObject.Find("uName");
		stickerLocked = GameObject.Find("2_Sticker");
		// The tutorial flag is stored per save slot: slot 2 gives the key "2TutorialDone", which
		// is checked further down.
		int slot = PlayerPrefs.GetInt("Current Slot");
		string id = slot + "TutorialDone";
		// Supplies tutorialOn, which ChangeLayout and waitingForTutEnd read to decide whether to
		// delay the unlock-button layout.
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		// Needed here because the scaling methods called below run before ChangeLayout refreshes
		// it.
		aspectRatio = (float)Screen.width / Screen.height; //stores the aspect ratio of the screen

		if (is_WP8)
		{
			((PinchZoom)GetComponent(typeof(PinchZoom))).SetVariance("WinPhone");
			((ExitAppBackKey)GetComponent(typeof(ExitAppBackKey))).enabled = true;
			// Looked up and hidden in one step; once inactive, the grid can no longer be found by
			// tag.
			GameObject.FindGameObjectWithTag("Grid").SetActive(false);
			captureButton.SetActive(false);
			loadButton.SetActive(false);
			newButton.SetActive(false);
			helpButton.SetActive(false);
			positionAndScaleUIButtonsWP8();
		}

		if (is_kinder)
		{
			((PinchZoom)GetComponent(typeof(PinchZoom))).SetVariance("WinPhone");
			((ExitAppBackKey)GetComponent(typeof(ExitAppBackKey))).enabled = true;
			GameObject.FindGameObjectWithTag("Grid").SetActive(false);
			captureButton.SetActive(false);
			loadButton.SetActive(false);
		}

		if (is_Android)
		{
			((ExitAppBackKey)GetComponent(typeof(ExitAppBackKey))).enabled = true;
			((PinchZoom)GetComponent(typeof(PinchZoom))).SetVariance("Android");
		}

		//List for button has been added according to the tags in Android, Windows, WindowsPhone
		buttonList.Add(playBackMode);
		buttonList.Add(playButton);
		// WP8 keeps only the play and playback buttons in the list; the kinder variant also leaves
		// out capture and load, which it has hidden.
		if (!is_WP8)
		{
			buttonList.Add(newButton);
			buttonList.Add(saveButton);
			buttonList.Add(menuButton);
			buttonList.Add(centerizeButton);
			buttonList.Add(skipButton);
			if (!is_kinder)
			{
				buttonList.Add(captureButton);
				buttonList.Add(loadButton);
			}
		}

		//Call methods
		scaleColorButtons();
		// Must come after the list is built, since texture loading walks buttonList.
		loadUITextures();
		// At most one scaling routine runs: iOS and Android use scaleUIButtons, Metro uses the
		// Metro pair, and otherwise sizes come only from ChangeLayout.
		if (is_iOS || is_Android) { scaleUIButtons(); }
		else if (is_Metro)
		{
			((PinchZoom)GetComponent(typeof(PinchZoom))).SetVariance("Metro");
			((MetroWindowSize)GetComponent(typeof(MetroWindowSize))).enabled = true;
			positionUIButtonsMetro();
			scaleUIButtonsMetro();
		}

		ScaleConfirmDestroy();

		// ChangeLayout sets layout from the current screen before CheckOrientation starts, so the
		// coroutine's first frame sees no change.
		orientation = Input.deviceOrientation; //Get Device orientation
		ChangeLayout();
		GameObject colorButton = GameObject.Find("Color Buttons");
		// A finished tutorial shows the full toolbar and all colour buttons and hides skip;
		// otherwise only the skip button is left visible until skipToMenu runs.
		if (PlayerPrefsX.GetBool(id))
		{
			menuButton.SetActive(true);
			helpButton.SetActive(true);
			newButton.SetActive(true);
			playButton.SetActive(true);
			playBackMode.SetActive(true);
			saveButton.SetActive(true);
			centerizeButton.SetActive(true);
			unlColour.SetActive(true);
			skipButton.SetActive(false);
			// Children are walked by index, so colour buttons that are already inactive, which a
			// tag search would miss, are switched as well.
			for (int i = 0; i < colorButton.transform.childCount; i++)
			{
				colorButton.transform.GetChild(i).gameObject.SetActive(true);
			}
		}
		else
		{
			menuButton.SetActive(false);
			helpButton.SetActive(false);
			newButton.SetActive(false);
			playButton.SetActive(false);
			playBackMode.SetActive(false);
			saveButton.SetActive(false);
			centerizeButton.SetActive(false);
			unlColour.SetActive(false);
			skipButton.SetActive(true);
			for (int i = 0; i < colorButton.transform.childCount; i++)
			{
				colorButton.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		// Started by name, like the other coroutines here; StopCoroutine(string) only stops
		// coroutines started with the string overload.
		StartCoroutine("CheckOrientation");
	}

	/// <summary>
	/// Polls every frame for the life of the component and calls ChangeLayout only when the
	/// orientation class changes: 1920x1080 gives 0, rotating to 1080x1920 gives 1, and a square
	/// screen counts as landscape.
	/// </summary>
	public virtual IEnumerator CheckOrientation()
	{
		int clayout = 0;
		while (true)
		{
			if (Screen.width >= Screen.height)
			{
				clayout = 0;
			}
			else
			{
				clayout = 1;
			}
			if (clayout != layout)
			{
				layout = clayout;
				ChangeLayout();
			}
			yield return null;
		}
	}

	/// <summary>
	/// Waits one frame at a time until chkForSaveAni is cleared, then applies the menu button size
	/// and position for whatever layout is current at that moment, so a rotation during the wait is
	/// honoured. ChangeLayout stops and restarts it, keeping at most one waiting copy.
	/// </summary>
	public virtual IEnumerator waitingToChangeMenu()
	{
		while (chkForSaveAni)
		{
			yield return null;
		}
		if (layout == 0)
		{
			menuButton.transform.localScale = new Vector3(0.08f, 0.08f * aspectRatio, 1);
			menuButton.transform.localPosition = new Vector3(0.04f, 0.94f, 0);
		}
		else
		{
			menuButton.transform.localScale = new Vector3(0.15f, 0.15f * aspectRatio, 1);
			menuButton.transform.localPosition = new Vector3(0.08f, 0.94f, 0);
		}
	}

	/// <summary>
	/// Waits until the tutorial ends, then does the colour-button and unlock-button sizing that
	/// ChangeLayout skipped while the tutorial was on. The two branches differ only in the final y
	/// position: 0.062 for landscape and 0.056 for portrait.
	/// </summary>
	public virtual IEnumerator waitingForTutEnd()
	{
		while (global.tutorialOn)
		{
			yield return null;
		}
		// Collected after the wait, so only colour buttons active at that time are resized.
		GameObject[] buttons = GameObject.FindGameObjectsWithTag("ColorButton");
		if (layout == 0)
		{
			foreach (GameObject button in buttons)
			{
				if (button.GetComponent(typeof(ChangeColor)) != null)
				{
					((ChangeColor)button.GetComponent(typeof(ChangeColor))).SetTextureSize(1);
				}
			}
			Vector3 unlScale = unlColour.transform.localScale;
			// Scales unlColour so its on-screen width is 1.4 times the sticker's: with scale.x
			// 0.1, a sticker 100 px wide and unlColour 50 px wide, the new scale.x is 0.1 * 1.4 *
			// 100 / 50 = 0.28. When the rect width grows in proportion to the scale, a second call
			// multiplies by 1 and leaves it unchanged.
			unlScale.x = unlColour.transform.localScale.x * 1.4f * stickerLocked.GetComponent<GUITexture>().guiTexture.GetScreenRect().width / unlColour.GetComponent<GUITexture>().guiTexture.GetScreenRect().width;
			unlColour.transform.localScale = unlScale;
			unlScale = unlColour.transform.localScale;
			// The height is matched the same way, reading the rects again after the x change.
			unlScale.y = unlColour.transform.localScale.y * 1.4f * stickerLocked.GetComponent<GUITexture>().guiTexture.GetScreenRect().height / unlColour.GetComponent<GUITexture>().guiTexture.GetScreenRect().height;
			unlColour.transform.localScale = unlScale;
			// Offsets it from the sticker's x by 1.2 times its own new width, converted from
			// pixels to a fraction of the screen width.
			unlColour.transform.localPosition = new Vector3(stickerLocked.transform.position.x + 1.2f * unlColour.GetComponent<GUITexture>().guiTexture.GetScreenRect().width / Screen.width, 0.062f, 0);
		}
		else
		{
			foreach (GameObject button in buttons)
			{
				if (button.GetComponent(typeof(ChangeColor)) != null)
				{
					((ChangeColor)button.GetComponent(typeof(ChangeColor))).SetTextureSize(1);
				}
			}
			Vector3 unlScale = unlColour.transform.localScale;
			unlScale.x = unlColour.transform.localScale.x * 1.4f * stickerLocked.GetComponent<GUITexture>().guiTexture.GetScreenRect().width / unlColour.GetComponent<GUITexture>().guiTexture.GetScreenRect().width;
			unlColour.transform.localScale = unlScale;
			unlScale = unlColour.transform.localScale;
			unlScale.y = unlColour.transform.localScale.y * 1.4f * stickerLocked.GetComponent<GUITexture>().guiTexture.GetScreenRect().height / unlColour.GetComponent<GUITexture>().guiTexture.GetScreenRect().height;
			unlColour.transform.localScale = unlScale;
			unlColour.transform.localPosition = new Vector3(stickerLocked.transform.position.x + 1.2f * unlColour.GetComponent<GUITexture>().guiTexture.GetScreenRect().width / Screen.width, 0.056f, 0);
		}
	}

	/// <summary>
	/// Reveals the full toolbar and colour buttons and hides skip, matching the tutorial-done
	/// branch of Awake; it does not write the tutorial flag.
	/// </summary>
	public virtual void skipToMenu()
	{
		menuButton.SetActive(true);
		helpButton.SetActive(true);
		newButton.SetActive(true);
		playButton.SetActive(true);
		playBackMode.SetActive(true);
		saveButton.SetActive(true);
		centerizeButton.SetActive(true);
		unlColour.SetActive(true);
		skipButton.SetActive(false);
		GameObject colorButton = GameObject.Find("Color Buttons");
		for (int i = 0; i < colorButton.transform.childCount; i++)
		{
			colorButton.transform.GetChild(i).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Recomputes the aspect ratio and orientation itself, so it can be called at any time, then
	/// sizes and places each toolbar control in 0–1 screen units. Each y scale is the x scale times
	/// the aspect ratio, giving square buttons: at 1920x1080 the ratio is 1.778, so 0.07 becomes
	/// 0.124, and 0.07 * 1920 and 0.124 * 1080 both come to about 134 px.
	/// </summary>
	public virtual void ChangeLayout()
	{
		int tempForSwitch = 0;
		// Collected at the start, so only colour buttons active at this call are rescaled below.
		GameObject[] colorButtonList = GameObject.FindGameObjectsWithTag("ColorButton");
		aspectRatio = (float)Screen.width / Screen.height; //Calculate Aspect Ratio

		if (Screen.width >= Screen.height)
		{
			tempForSwitch = 0;
		}
		else
		{
			tempForSwitch = 1;
		}
		// Keeps layout in step with the screen even when this is called from outside
		// CheckOrientation.
		layout = tempForSwitch;
		switch (layout)
		{
			case 0: //Landscape
				skipButton.transform.localScale = new Vector3(0.09f, 0.09f * aspectRatio, 1);
				centerizeButton.transform.localScale = new Vector3(0.07f, 0.07f * aspectRatio, 1);
				helpButton.transform.localScale = new Vector3(0.07f, 0.07f * aspectRatio, 1);
				playBackMode.transform.localScale = new Vector3(0.07f, 0.07f * aspectRatio, 1);
				playButton.transform.localScale = new Vector3(0.06f, 0.06f * aspectRatio, 1);
				newButton.transform.localScale = new Vector3(0.07f, 0.07f * aspectRatio, 1);
				saveButton.transform.localScale = new Vector3(0.07f, 0.07f * aspectRatio, 1);
				// During the save animation the menu button is not touched; restarting
				// waitingToChangeMenu leaves a single waiting copy to apply the final values.
				if (!chkForSaveAni)
				{
					menuButton.transform.localScale = new Vector3(0.08f, 0.08f * aspectRatio, 1);
					menuButton.transform.localPosition = new Vector3(0.04f, 0.94f, 0);
				}
				else
				{
					StopCoroutine("waitingToChangeMenu");
					StartCoroutine("waitingToChangeMenu");
				}
				// Landscape stacks the tools in a column down the left edge; the play and playback
				// buttons share one slot.
				skipButton.transform.localPosition = new Vector3(0.07f, 0.91f, 0);
				helpButton.transform.localPosition = new Vector3(0.96f, 0.94f, 0);
				playButton.transform.localPosition = new Vector3(0.04f, 0.6f, 0);
				playBackMode.transform.localPosition = new Vector3(0.04f, 0.6f, 0);
				newButton.transform.localPosition = new Vector3(0.04f, 0.48f, 0);
				saveButton.transform.localPosition = new Vector3(0.04f, 0.72f, 0);
				centerizeButton.transform.localPosition = new Vector3(0.04f, 0.36f, 0);
				// uName is placed by world position in pixels rather than a 0–1 local position,
				// hence the multiplication by the screen size.
				uName.transform.position = new Vector3(0.5f * Screen.width, 0.16f * Screen.height, 0);
				if (global.tutorialOn) //if the tutorial is on change the position of the unlock button after tutorial is over
				{
					// Stopping first keeps one pending copy however many rotations happen during
					// the tutorial.
					StopCoroutine("waitingForTutEnd");
					StartCoroutine("waitingForTutEnd");
				}
				else //else if the tutorial is not on then position the unlock button normally
				{
					//for scaling the colors(8 colors in a column)
					foreach (GameObject button in colorButtonList)
					{
						if (button.GetComponent(typeof(ChangeColor)) != null)
						{
							((ChangeColor)button.GetComponent(typeof(ChangeColor))).SetTextureSize(1);
						}
					}
					Vector3 unlScale = unlColour.transform.localScale;
					// Same unlock-button sizing as waitingForTutEnd, ending with y 0.062 for
					// landscape.
					unlScale.x = unlColour.transform.localScale.x * 1.4f * stickerLocked.GetComponent<GUITexture>().guiTexture.GetScreenRect().width / unlColour.GetComponent<GUITexture>().guiTexture.GetScreenRect().width;
					unlColour.transform.localScale = unlScale;
					unlScale = unlColour.transform.localScale;
					unlScale.y = unlColour.transform.localScale.y * 1.4f * stickerLocked.GetComponent<GUITexture>().guiTexture.GetScreenRect().height / unlColour.GetComponent<GUITexture>().guiTexture.GetScreenRect().height;
					unlColour.transform.localScale = unlScale;
					unlColour.transform.localPosition = new Vector3(stickerLocked.transform.position.x + 1.2f * unlColour.GetComponent<GUITexture>().guiTexture.GetScreenRect().width / Screen.width, 0.062f, 0);
				}
				break;
			case 1: //Portrait
				// Portrait uses larger fractions because the screen width is the shorter side.
				skipButton.transform.localScale = new Vector3(0.18f, 0.18f * aspectRatio, 1);
				centerizeButton.transform.localScale = new Vector3(0.11f, 0.11f * aspectRatio, 1);
				helpButton.transform.localScale = new Vector3(0.11f, 0.11f * aspectRatio, 1);
				playBackMode.transform.localScale = new Vector3(0.11f, 0.11f * aspectRatio, 1);
				playButton.transform.localScale = new Vector3(0.11f, 0.11f * aspectRatio, 1);
				newButton.transform.localScale = new Vector3(0.11f, 0.11f * aspectRatio, 1);
				saveButton.transform.localScale = new Vector3(0.11f, 0.11f * aspectRatio, 1);
				if (!chkForSaveAni)
				{
					menuButton.transform.localScale = new Vector3(0.15f, 0.15f * aspectRatio, 1);
					menuButton.transform.localPosition = new Vector3(0.08f, 0.94f, 0);
				}
				else
				{
					StopCoroutine("waitingToChangeMenu");
					StartCoroutine("waitingToChangeMenu");
				}
				// Portrait puts the tools in one row along the top; skip and menu share position
				// 0.08, 0.94.
				skipButton.transform.localPosition = new Vector3(0.08f, 0.94f, 0);
				saveButton.transform.localPosition = new Vector3(0.21f, 0.94f, 0);
				playButton.transform.localPosition = new Vector3(0.33f, 0.94f, 0);
				playBackMode.transform.localPosition = new Vector3(0.33f, 0.94f, 0);
				newButton.transform.localPosition = new Vector3(0.45f, 0.94f, 0);
				helpButton.transform.localPosition = new Vector3(0.92f, 0.94f, 0);
				centerizeButton.transform.localPosition = new Vector3(0.57f, 0.94f, 0);
				uName.transform.position = new Vector3(0.5f * Screen.width, 0.14f * Screen.height, 0);
				if (global.tutorialOn) //if the tutorial is on change the position of the unlock button after tutorial is over
				{
					StopCoroutine("waitingForTutEnd");
					StartCoroutine("waitingForTutEnd");
				}
				else //if the tutorial is not on then position the unlock button normally
				{
					//for Scaling the colors (16 colors in two rows)
					foreach (GameObject button in colorButtonList)
					{
						if (button.GetComponent(typeof(ChangeColor)) != null)
						{
							((ChangeColor)button.GetComponent(typeof(ChangeColor))).SetTextureSize(1);
						}
					}
					Vector3 unlScale = unlColour.transform.localScale;
					unlScale.x = unlColour.transform.localScale.x * 1.4f * stickerLocked.GetComponent<GUITexture>().guiTexture.GetScreenRect().width / unlColour.GetComponent<GUITexture>().guiTexture.GetScreenRect().width;
					unlColour.transform.localScale = unlScale;
					unlScale = unlColour.transform.localScale;
					unlScale.y = unlColour.transform.localScale.y * 1.4f * stickerLocked.GetComponent<GUITexture>().guiTexture.GetScreenRect().height / unlColour.GetComponent<GUITexture>().guiTexture.GetScreenRect().height;
					unlColour.transform.localScale = unlScale;
					// Same unlock-button sizing as waitingForTutEnd, ending with y 0.056 for
					// portrait.
					unlColour.transform.localPosition = new Vector3(stickerLocked.transform.position.x + 1.2f * unlColour.GetComponent<GUITexture>().guiTexture.GetScreenRect().width / Screen.width, 0.056f, 0);
				}
				break;
			default:
				break;
		}
		// Run after every layout change because the dialog's size depends on the screen
		// dimensions.
		ScaleConfirmDestroy();
	}

	/// <summary>
	/// Returns the ratio cached by Awake or the latest ChangeLayout, not a fresh reading.
	/// </summary>
	public virtual float GetAspectRatio()
	{
		return aspectRatio;
	}

	/// <summary>
	/// Sets texture size 0 on each active colour button that has a ChangeColor; ChangeLayout or
	/// waitingForTutEnd later switch them to size 1.
	/// </summary>
	public virtual void scaleColorButtons()
	{
		GameObject[] colorButtonList  = GameObject.FindGameObjectsWithTag("ColorButton");
		foreach (GameObject button in colorButtonList)
		{
			if (button.GetComponent(typeof(ChangeColor)) != null)
			{
				((ChangeColor)button.GetComponent(typeof(ChangeColor))).SetTextureSize(0);
			}
		}
	}

	/// <summary>
	/// Android loads low-density textures and every other platform high-density ones. Each listed
	/// button must carry a LoadGUITexture, as the component is used without a null check.
	/// </summary>
	public virtual void loadUITextures()
	{
		foreach (GameObject button in buttonList)
		{
			if (is_Android)
			{
				((LoadGUITexture)button.GetComponent(typeof(LoadGUITexture))).LoadLowDensityTextures();
			}
			else
			{
				((LoadGUITexture)button.GetComponent(typeof(LoadGUITexture))).LoadHighDensityTextures();
			}
		}
	}

	/// <summary>
	/// Only enlarges the play and playback buttons; the other WP8 controls are hidden in Awake.
	/// </summary>
	public virtual void positionAndScaleUIButtonsWP8()
	{
		playBackMode.transform.localScale = new Vector3(0.18f, 0.18f * aspectRatio, 1);
		playButton.transform.localScale = new Vector3(0.18f, 0.18f * aspectRatio, 1);
	}

	/// <summary>
	/// Builds a left column around playBackMode from measured pixel rects: new sits half of
	/// playBackMode's height past its yMin edge, save the same distance past its yMax edge, and
	/// centerize past save. Pixel values are divided by the screen size to get 0–1 units. Save must
	/// be placed before centerize, which reads save's moved rect.
	/// </summary>
	public virtual void kinderPosAndScaleUi()
	{
		GameObject unlocColour = GameObject.FindGameObjectWithTag("colunl");
		helpButton.transform.localPosition = new Vector3(0.96f, 0.94f, 0);
		helpButton.transform.localScale = new Vector3(0.07f, 0.07f * aspectRatio, 1);

		menuButton.transform.localScale = new Vector3(0.08f, 0.08f * aspectRatio, 1);
		menuButton.transform.localPosition = new Vector3(0.04f, 0.94f, 0);

		playBackMode.transform.localScale = new Vector3(0.07f, 0.07f * aspectRatio, 1);
		playButton.transform.localScale = new Vector3(0.06f, 0.06f * aspectRatio, 1);

		newButton.transform.localScale = new Vector3(0.07f, 0.07f * aspectRatio, 1);
		// x is playBackMode's left edge plus half the new button's own width, in pixels, before
		// dividing by Screen.width.
		newButton.transform.localPosition = new Vector3((playBackMode.GetComponent<GUITexture>().guiTexture.GetScreenRect().xMin + 0.5f * newButton.GetComponent<GUITexture>().guiTexture.GetScreenRect().width) / Screen.width
														, (playBackMode.GetComponent<GUITexture>().guiTexture.GetScreenRect().yMin - playBackMode.GetComponent<GUITexture>().guiTexture.GetScreenRect().height * 0.5f) / Screen.height, 0);
		saveButton.transform.localScale = new Vector3(0.07f, 0.07f * aspectRatio, 1);
		saveButton.transform.localPosition = new Vector3((playBackMode.GetComponent<GUITexture>().guiTexture.GetScreenRect().xMin + 0.5f * saveButton.GetComponent<GUITexture>().guiTexture.GetScreenRect().width) / Screen.width
														 , (playBackMode.GetComponent<GUITexture>().guiTexture.GetScreenRect().yMax + playBackMode.GetComponent<GUITexture>().guiTexture.GetScreenRect().height * 0.5f) / Screen.height, 0);
		centerizeButton.transform.localScale = new Vector3(0.07f, 0.07f * aspectRatio, 1);
		centerizeButton.transform.localPosition = new Vector3((playBackMode.GetComponent<GUITexture>().guiTexture.GetScreenRect().xMin + 0.5f * centerizeButton.GetComponent<GUITexture>().guiTexture.GetScreenRect().width) / Screen.width
															  , (saveButton.GetComponent<GUITexture>().guiTexture.GetScreenRect().yMax + saveButton.GetComponent<GUITexture>().guiTexture.GetScreenRect().height * 0.5f) / Screen.height, 0);
		unlocColour.transform.localScale = new Vector3(0.07f, 0.07f * aspectRatio, 1);
		// Unlike ChangeLayout, this gives the unlock button a fixed size and a fixed position at
		// the bottom centre.
		unlocColour.transform.localPosition = new Vector3(0.5f, 0.065f, 0);
	}

	/// <summary>
	/// Metro placement: help goes to the top-right corner and listed buttons get coordinates by
	/// tag. A button can match several tests, so NewButton gets y 0.175 and then x 0.410; buttons
	/// whose tags match none keep their existing position.
	/// </summary>
	public virtual void positionUIButtonsMetro()
	{
		Vector3 helpPosition = helpButton.transform.localPosition;
		helpPosition.x = 0.985f;
		helpButton.transform.localPosition = helpPosition;
		helpPosition = helpButton.transform.localPosition;
		helpPosition.y = 0.97f;
		helpButton.transform.localPosition = helpPosition;
		foreach (GameObject button in buttonList)
		{
			Vector3 position = button.transform.localPosition;
			if (button.tag == "CaptureScreenshot" || button.tag == "NewButton" || button.tag == "PlaybackMode" || button.tag == "PlayButton")
			{
				position.y = 0.175f;
			}
			if (button.tag == "LoadButton")
			{
				position.x = 0.029f;
				position.y = 0.945f;
			}
			else if (button.tag == "SaveButton")
			{
				position.x = 0.036f;
				position.y = 0.800f;
			}
			if (button.tag == "NewButton")
			{
				position.x = 0.410f;
			}
			if (button.tag == "CaptureScreenshot")
			{
				position.x = 0.590f;
			}
			button.transform.localPosition = position;
		}
	}

	/// <summary>
	/// Help gets 0.030; each listed button gets 0.090 for play and playback, 0.050 for load, 0.072
	/// for save and 0.056 otherwise, with y times the aspect ratio.
	/// </summary>
	public virtual void scaleUIButtonsMetro()
	{
		float scale;
		Vector3 helpScale = helpButton.transform.localScale;
		helpScale.x = 0.030f;
		helpScale.y = 0.030f * aspectRatio;
		helpButton.transform.localScale = helpScale;
		foreach (GameObject button in buttonList)
		{
			scale = 0.056f;
			if (button.tag == "PlaybackMode" || button.tag == "PlayButton")
			{
				scale = 0.090f;
			}
			else
			{
				if (button.tag == "LoadButton")
				{
					scale = 0.050f;
				}
				else if (button.tag == "SaveButton")
				{
					scale = 0.072f;
				}else
				{
					scale = 0.056f;
				}
			}
			Vector3 buttonScale = button.transform.localScale;
			buttonScale.x = scale;
			buttonScale.y = scale * aspectRatio;
			button.transform.localScale = buttonScale;
		}
	}

	/// <summary>
	/// Mobile sizes: help 0.05 and moved to y 0.98, play and playback 0.176, load 0.100, save
	/// 0.150, others 0.1234, each y times the aspect ratio. Every branch assigns scale, so no value
	/// carries over between buttons.
	/// </summary>
	public virtual void scaleUIButtons()
	{
		print("Aspect ratio : " + aspectRatio);
		float scale;
		Vector3 helpScale = helpButton.transform.localScale;
		helpScale.x = 0.05f;
		helpScale.y = 0.05f * aspectRatio;
		helpButton.transform.localScale = helpScale;
		Vector3 helpPosition = helpButton.transform.localPosition;
		helpPosition.y = 0.98f;
		helpButton.transform.localPosition = helpPosition;
		scale = 0.1234f;
		foreach (GameObject button in buttonList)
		{
			if (button.tag == "PlaybackMode" || button.tag == "PlayButton")
			{
				scale = 0.176f;
			}
			else { if (button.tag == "LoadButton")
			{
				scale = 0.100f;
			}
			else if (button.tag == "SaveButton")
			{
				scale = 0.150f;
			}else
			{
				scale = 0.1234f;
			} }

			Vector3 buttonScale = button.transform.localScale;
			buttonScale.x = scale;
			buttonScale.y = scale * aspectRatio;
			button.transform.localScale = buttonScale;
		}
	}

	//To scale the confirmation window and its buttons.
	public virtual void ScaleConfirmDestroy()
	{
		// Each child must exist under these names; Transform.Find returns null otherwise and
		// reading gameObject then throws.
		GameObject Icon = confirmDestroy.transform.Find("DestroyIcon").gameObject;
		GameObject confirm = confirmDestroy.transform.Find("ConfirmButton").gameObject;
		GameObject cancel = confirmDestroy.transform.Find("CancelButton").gameObject;
		//Scaling
		Vector3 scale = Vector3.one;
		// Bisects the icon's width fraction between 0 and 1 until the icon covers within 0.01 of
		// 20% of the screen area, with its height following the texture's proportions. At
		// 1920x1080 with a square texture, y = 1.778x: trying 0.5, 0.25, 0.375, 0.3125 and 0.34375
		// ends at 0.328125, where the area is 0.191.
		scale.x = 0.5f;
		float low = 0;
		float high = 1;
		while (true)
		{
			// Converts the width fraction to pixels, applies the texture's height/width ratio, and
			// converts back to a fraction of the screen height.
			scale.y = (scale.x * Screen.width) * ((GUITexture)Icon.GetComponent(typeof(GUITexture))).texture.height / ((GUITexture)Icon.GetComponent(typeof(GUITexture))).texture.width / Screen.height;
			Icon.transform.localScale = scale;
			if (Mathf.Abs(scale.x * scale.y - 0.2f) < 0.01f)
			{
				break;
			}
			else if (scale.x * scale.y > 0.2f)
			{
				high = scale.x;
				scale.x = (scale.x + low) * 0.5f;
			}
			else
			{
				low = scale.x;
				scale.x = (high + scale.x) * 0.5f;
			}
		}
		scale = Vector3.one;
		// Buttons are 28% of the icon's measured width, so the icon's scale must be settled first;
		// cancel reuses confirm's scale.
		scale.x = 0.28f * confirmDestroy.transform.Find("DestroyIcon").gameObject.GetComponent<GUITexture>().guiTexture.GetScreenRect().width / Screen.width;
		scale.y = (scale.x * Screen.width) * ((GUITexture)confirm.GetComponent(typeof(GUITexture))).texture.height / ((GUITexture)confirm.GetComponent(typeof(GUITexture))).texture.width / Screen.height;
		confirm.transform.localScale = scale;
		cancel.transform.localScale = scale;
		//To Display them along the bottom of the icon
		Vector3 position = confirm.transform.position;
		// Confirm is centred a quarter and cancel three quarters across the icon, both at the
		// icon's yMin edge plus 0.75 of the confirm button's height, converted from pixels to
		// screen fractions.
		position.x = (0.25f * Icon.GetComponent<GUITexture>().guiTexture.GetScreenRect().width + Icon.GetComponent<GUITexture>().guiTexture.GetScreenRect().xMin) / Screen.width;
		confirm.transform.position = position;
		position = cancel.transform.position;
		position.x = (0.75f * Icon.GetComponent<GUITexture>().guiTexture.GetScreenRect().width + Icon.GetComponent<GUITexture>().guiTexture.GetScreenRect().xMin) / Screen.width;
		cancel.transform.position = position;
		position = confirm.transform.position;
		position.y = (Icon.GetComponent<GUITexture>().guiTexture.GetScreenRect().yMin + 0.75f * confirm.GetComponent<GUITexture>().guiTexture.GetScreenRect().height) / Screen.height;
		confirm.transform.position = position;
		position = cancel.transform.position;
		position.y = (Icon.GetComponent<GUITexture>().guiTexture.GetScreenRect().yMin + 0.75f * confirm.GetComponent<GUITexture>().guiTexture.GetScreenRect().height) / Screen.height;
		cancel.transform.position = position;
	}
}
