/*
 * Plays back the build when its GUITexture is clicked under the global conditions. Every
 * Cube-tagged object is hidden, the Build object spins about y while playbackOn holds, and the
 * cubes reappear one at a time through a chain of Invoke calls. After the last cube, or after
 * StopPlay, the spin halves in speed. The next click then ends playback, restores the speed,
 * clears global.sideTouched and has RotateBuild resync.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlaybackMode : MonoBehaviour {
	public GameObject cube;
	
	public bool playbackOn = false;
	private GameObject[] cubes;
	private Vector3[] positionArray = new Vector3[50];
	private Quaternion[] rotationArray = new Quaternion[50];
	private float yRotation;
	private float distance = 5.0f;
	private float xSpeed = 20.0f;
	private int cubeCount;
	private int index;
	private bool idleRotation = false;
	//checks if it receives stop in any stage of showing cubes and unhide all the cubes on next CubeShow invocation
	private bool isStopUnHide = false;
	private GameObject build;	
	private GlobalVariables global;
	private LoadGUITexture loadGUI;
	//Determines how long playback should last.
	private float rotateDuration = 5;
	//Determines show interval for cubes.
	private float showInterval;
	
	void  Start (){
		build = GameObject.FindGameObjectWithTag("Build");
		global = (GlobalVariables) GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		loadGUI = (LoadGUITexture) GetComponent(typeof(LoadGUITexture));
	}
	
	public virtual void  EnterPlaybackMode (){
		DisableLoadButton();
		HideCubes();
	}

	public virtual void  DisableLoadButton (){
	}

	public virtual void  EnableLoadButton (){
	}

	public virtual void  HideCubes (){
		index = 0;
		isStopUnHide = false;
		cubes = GameObject.FindGameObjectsWithTag("Cube");
		cubeCount = cubes.Length;
		
		foreach(GameObject go in cubes){
			go.renderer.enabled = false;
		}

		StartCoroutine("StartRotation");
		// Spreads the reveal over rotateDuration but caps each step at 0.2 s. For example, 10
		// cubes give 0.5, which is clamped to 0.2, and 50 cubes give 0.1.
		showInterval = rotateDuration / cubeCount;
		if (showInterval > 0.2f) {
			showInterval = 0.2f;
		}

		Invoke("ShowCubes", 0.3f);
	}
	
	public virtual void  StopPlay (){
		isStopUnHide = true;
		foreach(GameObject go in cubes){
			go.SetActive (true);
			go.renderer.enabled = true;
		}
	}
	
	public virtual IEnumerator StartRotation (){
		yRotation = build.transform.eulerAngles.y;
		// Integer Random.Range excludes the upper bound, so this yields -1 or 0, and 0 is turned
		// into 1; the direction is therefore -1 or 1.
		int rotateDir = Random.Range(-1,1);//speed value is always random but the possibilities are limited
		//setting the rotation direction
		if(rotateDir == 0){
			rotateDir = 1;
		}
		while(playbackOn){
			// Each frame adds 20 × 5 × 0.02 = 2 degrees, or 1 degree once xSpeed is halved for
			// idle rotation.
			yRotation += rotateDir * xSpeed * distance * 0.02f;
			build.transform.localRotation = Quaternion.Euler(0, yRotation, 0);
			yield return null;
		}
	}
	
	public virtual void  ShowCubes (){
		cubes[index].renderer.enabled = true;
		((MoveToPosition) cubes[index].GetComponent(typeof(MoveToPosition))).CheckIfGroundLevel();
		index++;
		// StopPlay sets isStopUnHide, so the next reveal ends the chain here and idle rotation
		// begins.
		if(index < cubeCount && !isStopUnHide){
			Invoke("ShowCubes", showInterval);
		} else {
			idleRotation = true;
			xSpeed /= 2;
		}
	}
	
	void  Update (){
		if(Input.GetMouseButtonDown(0)){
			if(guiTexture.HitTest( Input.mousePosition ) && Input.touchCount < 2 && !global.sideTouched && !global.tutorialOn && !global.noPlay && global.isSceneLoaded && !playbackOn){
				playbackOn = true;
				global.sideTouched = true;
				loadGUI.SetTextureOn();
				EnterPlaybackMode();
			}
			if(idleRotation){
				idleRotation = false;
				playbackOn = false;
				global.sideTouched = false;
				xSpeed *= 2;
				loadGUI.SetTextureOff();
				((RotateBuild) GameObject.Find("GlobalVariables").GetComponent(typeof(RotateBuild))).UpdateRotationAfterPlayback();
				EnableLoadButton();
			}
		}
	}
}
