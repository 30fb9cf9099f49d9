/*
 * Starts the parent's saveSlotDeleter contractor coroutine on the first MouseDown and ignores
 * later ones. Shrinking the parent's x scale below 0.01 re-arms it.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SlotDeleteConfirm : MonoBehaviour {
	public Image uiDisable;
	
	private bool stepOne;
	
	public virtual void Start (){
		stepOne = false;
	}
	
	public virtual void Update (){
		if(transform.parent.transform.localScale.x < 0.01f)
			stepOne = false;
	}
	
	public virtual void MouseDown (){
		if(!stepOne){
			stepOne = true;
			StartCoroutine_Auto(transform.parent.GetComponent<saveSlotDeleter>().contractor(true));
		}
	}
}
