/*
 * Each frame hides this GUITexture once GlobalVariables reports the colours bought, and shows it
 * otherwise.
 */
using UnityEngine;

[System.Serializable]
public class TurnOffLockColour : MonoBehaviour {
	private GlobalVariables global;
	
	public virtual void Start (){
		global = GameObject.Find("GlobalVariables").GetComponent<GlobalVariables>();
	}
	public virtual void Update (){
		if(global.isColoursBought)
			GetComponent<GUITexture>().enabled = false;
		else
			GetComponent<GUITexture>().enabled = true;
	}
}
