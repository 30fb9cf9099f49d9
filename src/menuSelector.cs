/*
 * Returns to the menu scene: a tap on this texture, when no menu block, window, side touch,
 * playback or tutorial is active and the scene is loaded, blocks all windows, autosaves, stores
 * which menu page to show and loads the menu level.
 */
using UnityEngine;

[System.Serializable]
public class menuSelector : MonoBehaviour {
	
	private SaveAndLoadBuild saveTo;
	private GlobalVariables global;
	private PlaybackMode playback;
	
	public virtual void  Start (){
		saveTo = (SaveAndLoadBuild) GameObject.Find ("GlobalVariables").GetComponent (typeof(SaveAndLoadBuild));
		global = (GlobalVariables) GameObject.Find ("GlobalVariables").GetComponent (typeof(GlobalVariables));
		playback = (PlaybackMode) GameObject.FindGameObjectWithTag ("PlaybackMode").GetComponent (typeof(PlaybackMode));
	}

	public virtual void  Update (){

		if (Input.GetMouseButtonDown (0) && guiTexture.HitTest (Input.mousePosition) && !global.noMenu &&
			    !global.noMenuWindow && !global.sideTouched && !playback.playbackOn && global.isSceneLoaded 
			    && !global.tutorialOn) {
			((LoadGUITexture)GetComponent(typeof(LoadGUITexture))).SetTextureOn();
			global.noUnlockWindow = true;
			global.noMenuWindow = true;
			global.noSaveWindow = true;
			global.noHelpWindow = true;
			global.noWindow = true;
			global.sideTouched = true;
			saveTo.saveToAutoSave();
			snapTo();
			
			Application.LoadLevel ("menu");
		}
	
	}
	/// <summary>
	/// Pages hold nine slots and count from 1: with no saves, Current Slot -1 gives page 1, slot 18
	/// gives 18 / 9 = 2 and slot 19 gives 2 + 1 = 3; otherwise saveCounter is used the same way, so
	/// 9 gives page 1.
	/// </summary>
	public virtual void  snapTo (){

		if (saveTo.saveCounter == 0)
			if (PlayerPrefs.GetInt ("Current Slot") == -1)
				PlayerPrefs.SetInt ("SnapPageNum", 1);
			else
				if (PlayerPrefs.GetInt ("Current Slot") % 9 == 0)
					PlayerPrefs.SetInt ("SnapPageNum", PlayerPrefs.GetInt ("Current Slot") / 9);
				else
					PlayerPrefs.SetInt ("SnapPageNum", (PlayerPrefs.GetInt ("Current Slot") / 9) + 1);
		else
			if (saveTo.saveCounter % 9 == 0)
				PlayerPrefs.SetInt ("SnapPageNum", saveTo.saveCounter / 9);
			else
				PlayerPrefs.SetInt ("SnapPageNum", (saveTo.saveCounter / 9) + 1);
	}
}
