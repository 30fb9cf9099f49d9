/*
 * A click on this object's GUI texture starts the LoadGUITexture sequence and TakeShot. TakeShot
 * starts ScreenshotManager.Save, waits one frame and then runs the CameraFlash effect.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TakeScreenshot : MonoBehaviour {
	private CameraFlash flash;
	public GameObject pathText;
	
	public virtual void Start (){
		flash = GetComponent<CameraFlash>();
	}
	
	public virtual void Update (){
		if(Input.GetMouseButtonDown(0) && guiTexture.HitTest(Input.mousePosition)){
			StartCoroutine_Auto(GetComponent<LoadGUITexture>().TextureSequence());
			StartCoroutine_Auto(TakeShot());
		}	
	}
	public virtual void SaveScreenshotMetro (){
		var d = System.DateTime.Now.ToString();
		d = d.Replace(":", "-");
		d = d.Replace("/", "-");
		d = d.Replace(" ", "_");
	}
	public virtual IEnumerator TakeShot (){
      	StartCoroutine(ScreenshotManager.Save("TestShot", "Blocks", false));
		// Deferring by one frame lets the save coroutine's first frame run before the flash
		// starts.
		yield return null;
		StartCoroutine_Auto(flash.Flash());
		print("Saved!");
   	}
}
