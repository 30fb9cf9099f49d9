/*
 * Swaps this object's GUITexture between textureOn and textureOff. Unlike the dialog box switcher,
 * it sets no GlobalVariables flag.
 */
using UnityEngine;

[System.Serializable]
public class SwitchTransactionPopUp : MonoBehaviour {
	private GlobalVariables global;
    public Texture textureOff;
    public Texture textureOn;
	
    public virtual void Start (){
		global = GameObject.Find("GlobalVariables").GetComponent<GlobalVariables>();
	}
    public virtual void Update (){
    }
    public virtual void SetTextureOn (){
        GetComponent<GUITexture>().texture = textureOn;
    }
    public virtual void ResetTexture (){
        GetComponent<GUITexture>().texture = textureOff;
    }
}
