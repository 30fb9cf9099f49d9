using UnityEngine;
using System.Collections;

public class CameraFlash : MonoBehaviour
{
	public GameObject flashTex;
	
	private GUITexture flashImage;
	
	private float startAlpha;
	
	   
    /// <summary>
    /// Works on a spawned copy of the prefab, so the fade changes the copy's colour, not the prefab
    /// asset's.
    /// </summary>
    public virtual void  Start (){	    
		GameObject textureObj = Instantiate(flashTex, flashTex.transform.position, Quaternion.identity) as GameObject;
		textureObj.name = "FlashTex";

	    flashImage = textureObj.GetComponent(typeof(GUITexture)) as GUITexture;
	    flashImage.enabled = false;
	    
	    // The starting alpha is remembered so each flash begins at the same brightness.
	    startAlpha = flashImage.color.a;
    }
	
	public virtual IEnumerator  Flash (){
		//take the texture and fade it out
		flashImage.enabled = true;
		
		while (flashImage.color.a > 0){     
			//alpha value of color on object will fade to zero over time (FlashTex)   
			Color fadeColor = flashImage.color;
			// Alpha falls by one per second, so a full-alpha flash lasts about one second.
			fadeColor.a = flashImage.color.a - 1 * Time.deltaTime;
			flashImage.color = fadeColor;
			
			yield return null;
			
		}
	
		/* have to return the alpha value back up for the next go */		
		Color resetColor = flashImage.color;
		// Alpha ends at or below zero, so it is restored here before hiding, ready for the next
		// flash.
		resetColor.a = startAlpha;
		flashImage.color = resetColor;
		
		flashImage.enabled = false;
	}
}
