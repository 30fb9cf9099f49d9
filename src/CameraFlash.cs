using UnityEngine;
using System.Collections;

public class CameraFlash : MonoBehaviour
{
	public GameObject flashTex;
	
	private GUITexture trollImage;
	
	private float startAlpha;
	
	   
    /// <summary>
    /// Works on a spawned copy of the prefab, so the fade changes the copy's colour, not the prefab
    /// asset's.
    /// </summary>
    public virtual void  Start (){	    
		GameObject textureObj = Instantiate(flashTex, flashTex.transform.position, Quaternion.identity) as GameObject;
		textureObj.name = "FlashTex";

	    trollImage = textureObj.GetComponent(typeof(GUITexture)) as GUITexture;
	    trollImage.enabled = false;
	    
	    // The starting alpha is remembered so each flash begins at the same brightness.
	    startAlpha = trollImage.color.a;
    }
	
	public virtual IEnumerator  Flash (){
		//take the texture and fade it out
		trollImage.enabled = true;
		
		while (trollImage.color.a > 0){     
			//alpha value of color on object will fade to zero over time (FlashTex)   
			Color fadeColor = trollImage.color;
			// Alpha falls by one per second, so a full-alpha flash lasts about one second.
			fadeColor.a = trollImage.color.a - 1 * Time.deltaTime;
			trollImage.color = fadeColor;
			
			yield return null;
			
		}
	
		/* have to return the alpha value back up for the next go */		
		Color resetColor = trollImage.color;
		// Alpha ends at or below zero, so it is restored here before hiding, ready for the next
		// flash.
		resetColor.a = startAlpha;
		trollImage.color = resetColor;
		
		trollImage.enabled = false;
	}
}
