/*
 * Restarts the build after confirmation. A click on its GUITexture, when no global flag blocks it,
 * sets the window-blocking flags and, outside playback, opens the confirm dialog. Explode pushes
 * every Cube outward from the build origin. SpawnNew then destroys all cubes and rebuilds the
 * scene with a single cube, resetting the camera size, the light height, the maximum camera size
 * and sideTouched.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RestartBuild : MonoBehaviour {
	public GameObject cube;
	
	private GameObject build;
	private PlaybackMode playback;
	private GameObject confirm;
	private GlobalVariables global;
	private SwitchDialogBoxTexture chDialogTex;
	
	void  Start (){
		build = GameObject.FindGameObjectWithTag("Build");
		playback = (PlaybackMode) GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode));
		confirm = GameObject.FindGameObjectWithTag("ConfirmDestroy");
		global = (GlobalVariables) GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		chDialogTex = (SwitchDialogBoxTexture) confirm.transform.Find("DestroyIcon").GetComponent(typeof(SwitchDialogBoxTexture));
	}
	
	public virtual void  OpenConfirmMenu (){
		if(!playback.playbackOn){
			global.sideTouched = true;
			chDialogTex.ResetTexture();
			((MoveConfirm) confirm.GetComponent(typeof(MoveConfirm))).MoveIn();
		}
	}
	
	public virtual IEnumerator Explode (){
		yield return new WaitForSeconds(0.25f);
		var origin = new Vector3(0, -0.5f, 0);
		Vector3 direction;
		var index = 1;
		
		var cubes = GameObject.FindGameObjectsWithTag("Cube");
		foreach (var go in cubes) {
			// The direction points away from (0, -0.5, 0), where SpawnNew places Build; a cube at
			// (1, -0.5, 0) moves along (1, 0, 0).
			direction = go.transform.position - origin;
			direction.Normalize();
			((MoveAwayFromOrigin) go.GetComponent(typeof(MoveAwayFromOrigin))).StartMoving(direction);
		} 

		// The one-second wait lets the cubes fly out before SpawnNew destroys them.
		yield return new WaitForSeconds(1);
		SpawnNew();
	}
	
	public virtual void  SpawnNew (){
		StartCoroutine(((LoadGUITexture)GetComponent(typeof(LoadGUITexture))).TextureSequence());
		var cubes = GameObject.FindGameObjectsWithTag("Cube");
		foreach (var go in cubes) {
			Destroy(go);
		}

		build.transform.position = new Vector3(0, -0.5f, 0);
		build.transform.rotation = Quaternion.identity;
		// The new cube is created after the Cube search, so it is not in the destroy list.
		GameObject first = (GameObject) Instantiate(cube, cube.transform.position, cube.transform.rotation);
		first.name = "Cube";
		first.transform.parent = this.build.transform;
		first.transform.localPosition = new Vector3(0, 0, 0);
		((Camera) GameObject.FindGameObjectWithTag ("MainCamera").GetComponent(typeof(Camera))).orthographicSize = 4; 
		// The Light-tagged object keeps its x and z but is lifted to y 20.
		Vector3 tempCamSize = GameObject.FindGameObjectWithTag ("Light").transform.position;
		tempCamSize.y = 20;
		GameObject.FindGameObjectWithTag ("Light").transform.position = tempCamSize;
		
		global.maxCamSize = 20;
		global.SetMaxCamSize();
		global.sideTouched = false;
		
		((CamReset) GameObject.FindGameObjectWithTag("centerize").GetComponent(typeof(CamReset))).resetCamera();

	}
	
	public virtual void  Update (){
		if(!global.tutorialOn && !global.noWindow && !global.noDel && global.isSceneLoaded && Input.GetMouseButtonDown(0) && guiTexture.HitTest( Input.mousePosition ) && !playback.playbackOn){
			((LoadGUITexture)GetComponent(typeof(LoadGUITexture))).SetTextureOn();
			global.noUnlockWindow = true;
			global.noHelpWindow = true;
			global.noMenuWindow = true;
			global.noSaveWindow = true;
			OpenConfirmMenu();

		}
	}
}
