/*
 * Cancels a slot deletion: MouseDown, once per open dialog, runs the parent's contractor with
 * false, and Update re-arms it after the parent has shrunk below 0.01.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class slotDeleteCancel : MonoBehaviour {
	
	public Image uiDisable;
	private bool stepOne;
	// Use this for initialization
	public virtual void  Start ()
	{
	
	    stepOne = false;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		if( !(transform.parent.localScale.x >= 0.01f) ){
			stepOne =false;
		}
	}

	public virtual void  MouseDown (){
		if(!stepOne){
			
			stepOne = true;
			StartCoroutine_Auto(((saveSlotDeleter) transform.parent.GetComponent(typeof(saveSlotDeleter))).contractor(false));
		}

	}

}
