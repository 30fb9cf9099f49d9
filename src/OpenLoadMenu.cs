/*
 * Opens the load grid when this object's GUITexture is clicked outside playback. It disables the
 * PlaybackMode component, switches the load texture on, runs the global coroutine that disables UI
 * buttons, slides the grid in after a 0.1 s delay and enables GridBuildSelect on every grid child.
 * HideButton and ShowButton toggle the GUITexture on this object and on each direct child.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class OpenLoadMenu : MonoBehaviour {
	private LoadGUITexture loadGUI;
	private GameObject grid;
	private PlaybackMode pm;
    private GlobalVariables global;

	void  Awake (){
		grid = GameObject.FindGameObjectWithTag("Grid");
		loadGUI = (LoadGUITexture) GetComponent(typeof(LoadGUITexture));
		pm = (PlaybackMode) GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode));
        global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
	}

	public virtual void  ShowLoadingIcon (){
		// Disabling the component stops PlaybackMode.Update, so its button cannot start playback
		// while the grid is open.
		pm.enabled = false;
        loadGUI.SetTextureOn();
        StartCoroutine(global.DisableUIButtons());
		StartCoroutine(MoveGridIntoView());
		EnableAllGridButtons();
	}

	void  Update (){
        if(Input.GetMouseButtonDown(0) && guiTexture.HitTest( Input.mousePosition ) && !pm.playbackOn){ 
			ShowLoadingIcon();
		}
	}

	public virtual void  EnableAllGridButtons (){
		foreach(Transform child in grid.transform){
			((GridBuildSelect) child.gameObject.GetComponent(typeof(GridBuildSelect))).enabled = true;
		}
	}

	public virtual IEnumerator MoveGridIntoView (){
        yield return new WaitForSeconds(0.1f);
		((MoveGrid) grid.GetComponent(typeof(MoveGrid))).MoveIntoView();
	}

	public virtual void  HideButton (){
		((GUITexture) GetComponent(typeof(GUITexture))).enabled = false;
		// Every direct child is expected to carry a GUITexture; ShowButton relies on the same
		// layout.
		foreach(Transform child in transform){
			((GUITexture) child.gameObject.GetComponent(typeof(GUITexture))).enabled = false;
		}
	}

	public virtual void  ShowButton (){
		((GUITexture) GetComponent(typeof(GUITexture))).enabled = true;
		foreach(Transform child in transform){
			((GUITexture) child.gameObject.GetComponent(typeof(GUITexture))).enabled = true;
		}
	}
}
