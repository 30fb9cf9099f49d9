/*
 * Shows an unlock button texture while colours are not bought, and on a tap, with the scene loaded
 * and no window, tutorial, playback or side touch active, opens the confirm dialog with its icon
 * switched on. Start must run before Update, since it finds the shared GlobalVariables, dialog and
 * playback components by tag or name.
 */
using UnityEngine;

[System.Serializable]
public class UnlockColour : MonoBehaviour {
	
	private MoveConfirm confirm;
	private GlobalVariables global;
	private SwitchDialogBoxTexture chDialogTex;
	private PlaybackMode playback;

	public virtual void  Start (){
		confirm = (MoveConfirm) GameObject.FindGameObjectWithTag ("ConfirmDestroy").GetComponent (typeof(MoveConfirm));
		global = (GlobalVariables) GameObject.Find ("GlobalVariables").GetComponent (typeof(GlobalVariables));
		chDialogTex = (SwitchDialogBoxTexture) GameObject.FindGameObjectWithTag ("ConfirmDestroy").transform.Find ("DestroyIcon").GetComponent (typeof(SwitchDialogBoxTexture));
		playback = (PlaybackMode) GameObject.FindGameObjectWithTag ("PlaybackMode").GetComponent (typeof(PlaybackMode));
	}
	
	public virtual void  Update (){

		if (global.isColoursBought) {
			((GUITexture) this.GetComponent (typeof(GUITexture))).enabled = false;
		} else {
			((GUITexture) this.GetComponent (typeof(GUITexture))).enabled = true;
		}

		if (Input.GetMouseButtonDown (0) && this.guiTexture.HitTest(Input.mousePosition) && !global.noUnlockWindow
				&& !global.sideTouched && !global.tutorialOn && !global.noPlay && !playback.playbackOn && !global.noWindow 
				&& global.isSceneLoaded && !global.isColoursBought) {

			// Raising noWindow and sideTouched makes this tap condition fail on later frames until
			// they are cleared again.
			global.noWindow = true;
			global.noHelpWindow = true;
			global.noMenuWindow = true;
			global.noSaveWindow = true;

			global.sideTouched = true;
			chDialogTex.SetTextureOn();
			confirm.MoveIn();
		}
	}
}
