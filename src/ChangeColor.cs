using System;
using UnityEngine;

/// <summary>
/// Colour swatch in the picker. Each swatch places and sizes itself in viewport units, 0 to 1
/// across the screen, and on click marks itself, resets every swatch tagged "ColorButton" and
/// stores its colour string.
/// </summary>
[Serializable]
public class ChangeColor : MonoBehaviour
{
	// Textures
	public string color;
	public Texture textureOff;
	public Texture textureOn;
	public GUITexture colourSelectBg;
	public GUITexture colourSelection;

	// For scaling logo on colour pacj
	private Vector3 normalScale;
	private Vector3 selectScale;

	private GlobalVariables global;
	private MoveConfirm confirm;
	private SwitchDialogBoxTexture chDialogTex;

	/// <summary>
	/// Lookups use fixed names and tags, so every swatch needs a "GlobalVariables" object and a
	/// "ConfirmDestroy" object with a "DestroyIcon" child in the scene, or Awake throws.
	/// </summary>
	public virtual void Awake()
	{
		// This script will be added to all objects
		// Thus this code will excute on start but all 
		// objects of this script will share similar code

		// Finding global variables instance
		global = (GlobalVariables)GameObject.Find ("GlobalVariables").GetComponent(typeof(GlobalVariables));

		// Gets the Confirmation Dialog and tho script for changig it's texture
		confirm = (MoveConfirm)GameObject.FindGameObjectWithTag("ConfirmDestroy").GetComponent(typeof(MoveConfirm));
		chDialogTex = (SwitchDialogBoxTexture)GameObject.FindGameObjectWithTag("ConfirmDestroy").transform.Find("DestroyIcon").GetComponent(typeof(SwitchDialogBoxTexture));
	}

	/// <summary>
	/// i is 0 for the first layout, where red is selected by default, and 1 for a re-layout that
	/// moves the selection frame onto the current colour. Widths are multiplied by
	/// Screen.height/Screen.width so swatches stay square: at 1920x1080 a 0.091 height gives a
	/// width of 0.091*1080/1920, about 0.051.
	/// </summary>
	public virtual void SetTextureSize(int i)
	{
		Vector3 scale;
		Vector3 pos;

		// If the selected color is colour but not bought
		if (this.gameObject.name.Contains("Stic"))
		{
			// Before the purchase, "2_Sticker" sits in the bottom row beside red and blue.
			// Afterwards it sits at y 0.42 in the column on the right.
			if (PlayerPrefsX.GetBool("ColourBought") == false)
			{
				//position the background and coin images. Note the mos y value for 2 and 1080.
				//full gasp since its HD only
				if(this.gameObject.name == "2_Sticker")
				{
					if(Screen.width >= Screen.height)
					{
						transform.localScale = new Vector3 (0.091f * Screen.height/Screen.width, 0.091f, 0);
						// The x offset is in units of this swatch's own screen width, so the
						// spacing from centre follows the swatch size, not a fixed pixel gap.
						transform.position= new Vector3 (0.5f + (0.48f)*(GetComponent("GUITexture").guiTexture.GetScreenRect().width / Screen.width), 0.06f, 0);
					}
					else
					{
						transform.localScale = new Vector3 (0.08f * Screen.height/Screen.width, 0.08f, 0);
						transform.position= new Vector3 (0.5f + (0.48f)*(GetComponent("GUITexture").guiTexture.GetScreenRect().width / Screen.width), 0.054f, 0);
					}

					//scales the width of the white bg relative to the colours
					scale = colourSelectBg.gameObject.transform.localScale;
					// The ratio of the two on-screen widths resizes the white background to match
					// this swatch. This only comes out right while the background's current rect
					// is not zero.
					scale.x = scale.x * GetComponent("GUITexture").guiTexture.GetScreenRect().width / colourSelectBg.gameObject.GetComponent("GUITexture").guiTexture.GetScreenRect().width;
					colourSelectBg.gameObject.transform.localScale = scale;
					//scales the height of the white bg relative to the colours
					scale = colourSelectBg.gameObject.transform.localScale;
					scale.y = scale.y * GetComponent("GUITexture").guiTexture.GetScreenRect().height / colourSelectBg.gameObject.GetComponent("GUITexture").guiTexture.GetScreenRect().height;
					colourSelectBg.gameObject.transform.localScale = scale;
					pos = colourSelectBg.gameObject.transform.position;
					pos.x = transform.position.x;
					colourSelectBg.gameObject.transform.position = pos;
					pos = colourSelectBg.gameObject.transform.position;
					pos.y = transform.position.y;
					colourSelectBg.gameObject.transform.position = pos;
				}
			}
			else
			{				
				if(this.gameObject.name == "2_Sticker")
				{
					//position the background and coin images. Note the mos y value for 2 and 1080.
					//full gasp since its HD only
					scale = transform.localScale;
					scale.y = 0.07788f;
					transform.localScale = scale;
					pos = transform.position;
					pos.y = 0.42f;
					transform.position = pos;
					scale = colourSelectBg.gameObject.transform.localScale;
					scale.y = 0.39f;
					colourSelectBg.gameObject.transform.localScale = scale;
					pos = colourSelectBg.gameObject.transform.position;
					pos.y = 0.5f;
					colourSelectBg.gameObject.transform.position = pos;

				}
				//position the background and coin images. Note the mos y value for 2 and 1080.
				//full gasp since its HD only
				scale = transform.localScale;
				// Width is derived from the height set just above, so the height has to be set
				// first.
				scale.x = scale.y * Screen.height/Screen.width;
				transform.localScale = scale;
				scale = colourSelectBg.gameObject.transform.localScale;
				scale.x = transform.localScale.x;
				colourSelectBg.gameObject.transform.localScale = scale;
				pos = transform.position;
				// Right-aligns the swatch: its centre sits half its own width in from the right
				// edge.
				pos.x = 1-(0.5f)*(GetComponent("GUITexture").guiTexture.GetScreenRect().width / Screen.width);
				transform.position = pos;
				pos = colourSelectBg.gameObject.transform.position;
				pos.x = transform.position.x;
				colourSelectBg.gameObject.transform.position = pos;
			}

			//scale the selection bg and colour sleection
			if(global != null && global.currentColor == color && i == 1)
			{
				//scales the width of the selection relative to the colours
				scale = colourSelection.gameObject.transform.localScale;
				scale.x = scale.x * GetComponent("GUITexture").guiTexture.GetScreenRect().width / colourSelection.gameObject.GetComponent("GUITexture").guiTexture.GetScreenRect().width;
				colourSelection.gameObject.transform.localScale = scale;
				//scales the height of the selection relative to the colours
				scale = colourSelection.gameObject.transform.localScale;
				scale.y = scale.y * GetComponent("GUITexture").guiTexture.GetScreenRect().height / colourSelection.gameObject.GetComponent("GUITexture").guiTexture.GetScreenRect().height;
				colourSelection.gameObject.transform.localScale = scale;
				//moves the selection to the object
				colourSelection.gameObject.transform.position = transform.position;
				pos = colourSelection.gameObject.transform.position;
				// z 0.1 draws the selection frame in front of the swatches, which are placed at z
				// 0.
				pos.z = 0.1f;
				colourSelection.gameObject.transform.position = pos;
			}

		}
	
		//The red or blue colour
		if (this.gameObject.name == "6_Red" || this.gameObject.name == "11_Blue")
			if (PlayerPrefsX.GetBool("ColourBought") == false)
		{
			//position the background and coin images. Note the mos y value for 2 and 1080.
			//full gasp since its HD only
			if(Screen.width >= Screen.height)
			{
				transform.localScale = new Vector3 (0.096f * Screen.height/Screen.width, 0.096f, 0);
				if(this.gameObject.name == "6_Red")
					transform.position = new Vector3 (0.5f-(1.4f)*(GetComponent("GUITexture").guiTexture.GetScreenRect().width / Screen.width), 0.06f, 0);
				if(this.gameObject.name == "11_Blue")
					transform.position = new Vector3 (0.5f-(0.48f)*(GetComponent("GUITexture").guiTexture.GetScreenRect().width / Screen.width), 0.06f, 0);
				normalScale = transform.localScale;
				selectScale.x = normalScale.x;
				selectScale.y = normalScale.y;
			}
			else
			{
				transform.localScale = new Vector3 (0.08f * Screen.height/Screen.width, 0.08f, 0);
				if(this.gameObject.name == "6_Red")
					transform.position = new Vector3 (0.5f-(1.4f)*(GetComponent("GUITexture").guiTexture.GetScreenRect().width / Screen.width), 0.054f, 0);
				if(this.gameObject.name == "11_Blue")
					transform.position = new Vector3 (0.5f-(0.48f)*(GetComponent("GUITexture").guiTexture.GetScreenRect().width / Screen.width), 0.054f, 0);
				normalScale = transform.localScale;
				selectScale.x = normalScale.x;
				selectScale.y = normalScale.y;
			}
			//scales the width of the selection relative to the colours
			scale = colourSelection.gameObject.transform.localScale;
			scale.x = scale.x * GetComponent("GUITexture").guiTexture.GetScreenRect().width / colourSelection.gameObject.GetComponent("GUITexture").guiTexture.GetScreenRect().width;
			colourSelection.gameObject.transform.localScale = scale;
			//scales the height of the selection relative to the colours
			scale = colourSelection.gameObject.transform.localScale;
			scale.y = scale.y * GetComponent("GUITexture").guiTexture.GetScreenRect().height / colourSelection.gameObject.GetComponent("GUITexture").guiTexture.GetScreenRect().height;
			colourSelection.gameObject.transform.localScale = scale;
		}
		else
		{
			// Once colours are bought, red and blue use fixed values instead of screen-derived
			// sizes. 0.34375 and 0.65625 sit the same distance either side of centre.
			transform.localScale = new Vector3 (0.0688f, 0.1f, 0);
			if(this.gameObject.name == "6_Red")
				transform.position = new Vector3 (0.34375f, 0.044f, 0);
			if(this.gameObject.name == "11_Blue")
				transform.position = new Vector3 (0.65625f, 0.044f, 0);
			normalScale = transform.localScale;
			selectScale.x = normalScale.x;
			selectScale.y = normalScale.y;
			//scales the width of the selection relative to the colours
			scale = colourSelection.gameObject.transform.localScale;
			scale.x = scale.x * GetComponent("GUITexture").guiTexture.GetScreenRect().width / colourSelection.gameObject.GetComponent("GUITexture").guiTexture.GetScreenRect().width;
			colourSelection.gameObject.transform.localScale = scale;
			//scales the height of the selection relative to the colours
			scale = colourSelection.gameObject.transform.localScale;
			scale.y = scale.y * GetComponent("GUITexture").guiTexture.GetScreenRect().height / colourSelection.gameObject.GetComponent("GUITexture").guiTexture.GetScreenRect().height;
			colourSelection.gameObject.transform.localScale = scale;
		}
		// normalScale is always taken from the final layout, so ResetTexture restores that size.
		// selectScale keeps z from its default of zero.
		normalScale = transform.localScale;
		selectScale.x = normalScale.x;
		selectScale.y = normalScale.y;

		//scale the selection bg and colour sleection
		if(global != null && global.currentColor.Substring(0,1) != "s" && i==1 && global.currentColor == color)
		{
			//scales the width of the selection relative to the colours
			scale = colourSelection.gameObject.transform.localScale;
			scale.x = scale.x * GetComponent("GUITexture").guiTexture.GetScreenRect().width / colourSelection.gameObject.GetComponent("GUITexture").guiTexture.GetScreenRect().width;
			colourSelection.gameObject.transform.localScale = scale;
			//scales the height of the selection relative to the colours
			scale = colourSelection.gameObject.transform.localScale;
			scale.y = scale.y * GetComponent("GUITexture").guiTexture.GetScreenRect().height / colourSelection.gameObject.GetComponent("GUITexture").guiTexture.GetScreenRect().height;
			colourSelection.gameObject.transform.localScale = scale;
			//moves the selection to the object
			colourSelection.gameObject.transform.position = this.gameObject.transform.position;
			pos = colourSelection.gameObject.transform.position;
			pos.z = 0.1f;
			colourSelection.gameObject.transform.position = pos;
		}
		//if its red select red at start
		if(this.gameObject.name == "6_Red" && i == 0)
		{
			((GUITexture)GetComponent(typeof(GUITexture))).texture = textureOn;
			//moves the selection to the object
			colourSelection.gameObject.transform.position = this.gameObject.transform.position;
			pos = colourSelection.gameObject.transform.position;
			pos.z = 0.1f;
			colourSelection.gameObject.transform.position = pos;
			//scales the width of the selection relative to the colours
			scale = colourSelection.gameObject.transform.localScale;
			scale.x = scale.x * GetComponent("GUITexture").guiTexture.GetScreenRect().width / colourSelection.gameObject.GetComponent("GUITexture").guiTexture.GetScreenRect().width;
			colourSelection.gameObject.transform.localScale = scale;
			//scales the height of the selection relative to the colours
			scale = colourSelection.gameObject.transform.localScale;
			scale.y = scale.y * GetComponent("GUITexture").guiTexture.GetScreenRect().height / colourSelection.gameObject.GetComponent("GUITexture").guiTexture.GetScreenRect().height;
			colourSelection.gameObject.transform.localScale = scale;
			transform.localScale = selectScale;
		}
	}

	/// <summary>
	/// Moves the frame onto this swatch and resizes it to match. The frame is shared, so this must
	/// run after ResetAllTextures has cleared the others.
	/// </summary>
	public virtual void SetTextureOn()
	{
		((GUITexture)GetComponent(typeof(GUITexture))).texture = textureOn;
		//moves the selection to the object
		colourSelection.gameObject.transform.position = this.gameObject.transform.position;
		Vector3 pos = colourSelection.gameObject.transform.position;
		pos.z = 0.1f;
		colourSelection.gameObject.transform.position = pos;
		//scales the width of the selection relative to the colours
		Vector3 scale = colourSelection.gameObject.transform.localScale;
		scale.x = scale.x * GetComponent("GUITexture").guiTexture.GetScreenRect().width / colourSelection.gameObject.GetComponent("GUITexture").guiTexture.GetScreenRect().width;
		colourSelection.gameObject.transform.localScale = scale;
		//scales the height of the selection relative to the colours
		scale = colourSelection.gameObject.transform.localScale;
		scale.y = scale.y * GetComponent("GUITexture").guiTexture.GetScreenRect().height / colourSelection.gameObject.GetComponent("GUITexture").guiTexture.GetScreenRect().height;
		colourSelection.gameObject.transform.localScale = scale;
	}

	/// <summary>
	/// Unmarks the swatch and puts it back at z 0 and its layout size.
	/// </summary>
	public virtual void ResetTexture()
	{
		((GUITexture)GetComponent(typeof(GUITexture))).texture = textureOff;
		Vector3 pos = this.gameObject.transform.position;
		pos.z = 0.0f;
		this.gameObject.transform.position = pos;
		transform.localScale = normalScale;
	}

	/// <summary>
	/// Swatches without a ChangeColor component are skipped, so other objects may carry the tag.
	/// </summary>
	public virtual void ResetAllTextures()
	{
		// Finding all the buttons with the tag and resetting their textures
		GameObject[] objsToBeInactive = GameObject.FindGameObjectsWithTag("ColorButton");
		foreach (GameObject obj in objsToBeInactive) 
		{
			if( (ChangeColor)obj.GetComponent(typeof(ChangeColor)) != null)
				((ChangeColor)obj.GetComponent(typeof(ChangeColor))).ResetTexture();
		}
	}

	public virtual void Update()
	{
		// Until colours are bought, only sticker, red and blue are shown. Every other swatch is
		// hidden and cannot be clicked.
		if(global.isColoursBought == false && this.gameObject.name != "2_Sticker" &&
		   this.gameObject.name != "6_Red" && this.gameObject.name != "11_Blue")
		{
			((GUITexture)GetComponent(typeof(GUITexture))).enabled = false;
		}
		else
		{
			((GUITexture)GetComponent(typeof(GUITexture))).enabled = true;
			if(colourSelectBg.enabled == false)
				colourSelectBg.enabled = true;
			((GUITexture)colourSelection.GetComponent(typeof(GUITexture))).enabled = true;
			
			// Clicks are ignored while global.noColSel is true or before the scene has loaded.
			// Every visible swatch runs this test each frame, but only the one under the cursor
			// passes HitTest.
			if(Input.GetMouseButtonDown(0) && guiTexture.HitTest(Input.mousePosition) 
			   && global.noColSel != true && global.isSceneLoaded == true)
			{
				// Clear all swatches first so that only the clicked one ends up marked.
				ResetAllTextures();
				SetTextureOn();
				global.SetCurrentColor(color);
			}
		}
	}
}
