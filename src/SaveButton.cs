using UnityEngine;
using System.Collections;

[System.Serializable]
public class SaveButton : MonoBehaviour
{
	/// <summary>
	/// Found in Start, so a missing object fails there.
	/// </summary>
	SaveAndLoadBuild save;
	PlaybackMode playback;
	bool saveInProgress;
	MoveSavedTexture moveTexture;
	
	//Rotatable icon creating...
	GameObject loadIcon;
	
	public virtual void  Start ()
	{
		//get the game variables saving script
		save = (SaveAndLoadBuild)(GameObject.Find("GlobalVariables").GetComponent(typeof(SaveAndLoadBuild)));
		
		//get the playback mode script : used to disable this button while in playback
		playback = (PlaybackMode)(GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode)));
		
		//get the script that will move the 'created' texture to the minigame
		moveTexture = (MoveSavedTexture)(transform.Find("SaveTexture").gameObject.GetComponent(typeof(MoveSavedTexture)));
		
		//Rotatable icon creating...
		loadIcon = GameObject.FindGameObjectWithTag("LoadingIcon");
	}
	
	public virtual IEnumerator  SaveAndShowLoadingIcon ()
	{
		((LoadGUITexture)(GetComponent(typeof(LoadGUITexture)))).SetTextureOn();
		((RotatableGuiItem)(loadIcon.GetComponent(typeof(RotatableGuiItem)))).enabled = true;
		// SaveGame runs as its own coroutine and is not awaited; the thumbnail refresh below waits
		// a fixed second instead.
		StartCoroutine(save.SaveGame());
		yield return new WaitForSeconds(1);
		((DisplayThumbnail)(GetComponent(typeof(DisplayThumbnail)))).UpdateTexture();
	}
	
	public virtual IEnumerator  CreatedTexture ( Texture2D snapTex  )
	{
		((RotatableGuiItem)(loadIcon.GetComponent(typeof(RotatableGuiItem)))).enabled = false;
		// Short pause after hiding the spinning icon before the captured picture is moved to the
		// minigame.
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(moveTexture.SetTextureAndMove(snapTex));
	}
	
	public virtual void  SaveComplete ()
	{
		((LoadGUITexture)(GetComponent(typeof(LoadGUITexture)))).SetTextureOff();
		// Re-arms the button for the next tap.
		saveInProgress = false;
	}
	
	public virtual void  Update ()
	{
		//trigger the button when the user presses down and the guiTexture is getting touched
		if (Input.GetMouseButtonDown(0) &&  GetComponent<GUITexture>().HitTest(Input.mousePosition) && !playback.playbackOn && !saveInProgress) {
			// Set before the coroutine starts so a second tap in the same save is ignored; only
			// SaveComplete clears it, so the button stays locked until that is called.
			saveInProgress = true;
			StartCoroutine(SaveAndShowLoadingIcon());
		}
	}
}
