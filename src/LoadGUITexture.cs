/*
 * Loads an off and an on button texture from Resources according to the object's tag, from the
 * folder chosen by the high or low density method, and shows the off texture.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoadGUITexture : MonoBehaviour
{
	private Texture textureOff;
	private Texture textureOn;
	private string loadPath;

	public virtual void Start()
	{
	}

	/// <summary>
	/// Expects loadPath to be set by one of the density methods below; calling the other one later
	/// reloads both textures from its folder.
	/// </summary>
	public virtual void Load()
	{
		if(tag == "CaptureScreenshot")
		{
			textureOff = (Texture2D)Resources.Load(loadPath + "Snap_Off", typeof(Texture2D));
		    	textureOn = (Texture2D)Resources.Load(loadPath + "Snap_On", typeof(Texture2D));
			
		}
		else if(tag == "LoadButton")
		{
				
		}
		else if(tag == "SaveButton")
		{
		      textureOff = (Texture2D)Resources.Load(loadPath + "Save_Icon_New", typeof(Texture2D));
		      textureOn = (Texture2D)Resources.Load(loadPath + "Save_Icon_Big", typeof(Texture2D));
		}
		else if(tag == "centerize")
		{
		     	textureOff = (Texture2D)Resources.Load(loadPath + "Auto_Zoom", typeof(Texture2D));
		    	textureOn = (Texture2D)Resources.Load(loadPath + "Auto_Zoom_Big", typeof(Texture2D));
		}
		else if(tag == "skipButton")
		{
		     	 textureOff = (Texture2D)Resources.Load(loadPath + "Skip_Off", typeof(Texture2D));
		      	textureOn = (Texture2D)Resources.Load(loadPath + "Skip_On", typeof(Texture2D));
		}
		else if(tag == "NewButton")
		{
		      	textureOff = (Texture2D)Resources.Load(loadPath + "Destroy_Icon_New", typeof(Texture2D));
		      	textureOn = (Texture2D)Resources.Load(loadPath + "Destroy_Icon_Big", typeof(Texture2D));
		}
		else if(tag == "PlaybackMode")
		{
		      	// PlaybackMode and PlayButton use the same image pair.
		      	textureOff = (Texture2D)Resources.Load(loadPath + "Play_Button_New", typeof(Texture2D));
		      	textureOn = (Texture2D)Resources.Load(loadPath + "Play_Button_Big", typeof(Texture2D));
		}
		else if(tag == "PlayButton")
		{
		      	textureOff = (Texture2D)Resources.Load(loadPath + "Play_Button_New", typeof(Texture2D));
		      	textureOn = (Texture2D)Resources.Load(loadPath + "Play_Button_Big", typeof(Texture2D));
		}
		else if(tag == "MenuButton")
		{
		      textureOff = (Texture2D)Resources.Load(loadPath + "Menu_Icon_New", typeof(Texture2D));
		      textureOn = (Texture2D)Resources.Load(loadPath + "Menu_Icon_Big", typeof(Texture2D));
		}

		// A LoadButton-tagged object gets no textures and its GUITexture is never changed here or
		// by the setters; a tag matching no branch keeps whatever textures were loaded before,
		// null at first, and shows that.
		if(tag != "LoadButton")
			((GUITexture)GetComponent(typeof(GUITexture))).texture = textureOff;
	}

	public virtual void LoadHighDensityTextures()
	{
		loadPath = "GUI_256/";
		Load();
	}

	public virtual void LoadLowDensityTextures()
	{
		loadPath = "GUI_64/";
		Load();
	}

	/// <summary>
	/// Flashes the on texture for 0.3 seconds and then restores the off texture; it only runs when
	/// started as a coroutine.
	/// </summary>
	public virtual IEnumerator TextureSequence()
	{
		SetTextureOn();
		yield return new WaitForSeconds(0.3f);
		SetTextureOff();
	}

	public virtual void SetTextureOn()
	{
		if(tag != "LoadButton")
		{
			((GUITexture)GetComponent(typeof(GUITexture))).texture = textureOn;
		}
	}

	public virtual void SetTextureOff()
	{
		if(tag != "LoadButton")
		{
			((GUITexture)GetComponent(typeof(GUITexture))).texture = textureOff;
		}
	}
}
