/*
 * Swaps this GUITexture between an off and an on texture and keeps
 * GlobalVariables.isDeleteOrUnlock in step: it is true while textureOn shows and false after
 * ResetTexture.
 */
using UnityEngine;

[System.Serializable]
public class SwitchDialogBoxTexture : MonoBehaviour {
	private GlobalVariables global;
    public Texture textureOff;
    public Texture textureOn;
	
    public virtual void Start (){
		global = GameObject.Find("GlobalVariables").GetComponent<GlobalVariables>();
	}
    public virtual void Update (){
    }
    public virtual void SetTextureOn (){
		global.isDeleteOrUnlock = true;
        GetComponent<GUITexture>().texture = textureOn;
    }
    public virtual void ResetTexture (){
		global.isDeleteOrUnlock = false;
        GetComponent<GUITexture>().texture = textureOff;
    }
}
