/*
 * Animates the slot delete dialog. Start hides it at scale zero, and expander shows the overlay
 * and the children's images and grows the dialog to full size. contractor shrinks it, hides the
 * children, tells the order-3 icon of the slot named by setCaller to stop wiggling with the given
 * result, and hides the overlay. setCaller must run first for a slot to match.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class saveSlotDeleter : MonoBehaviour {
	
	public Image uiDisable;
	private float minimum;
	private float maximum = 1f;
	private float startTime;
	private float duration=0.5f;
	private string caller;
	private GameObject sl;
	private bool scaleStage;
	// Use this for initialization
	public virtual void  Start ()
	{
		scaleStage = false;
		sl = GameObject.FindGameObjectWithTag ("MenuSlots");
		transform.localScale = new Vector3 (0, 0, 0);
	

	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}
	
	public virtual void  updateMax (){
	}
	
	public virtual void  setCaller ( string  sname  ){
		
		caller = sname;
	}
	
	public virtual IEnumerator  expander (){
		uiDisable.enabled=true;
		for(int i=0;i<gameObject.transform.childCount;i++){
			((Image)transform.GetChild(i).GetComponent(typeof(Image))).enabled = true;
		}
		startTime = Time.time;
		// minimum is 0, so t advances 2 per second and SmoothStep takes the scale from 0 to 1 in
		// half a second; the loop exits once x reaches 1.
		while (transform.localScale.x < maximum) {
			float t = (Time.time - startTime) / duration;
			transform.localScale = new Vector3( Mathf.SmoothStep(minimum, maximum, t), Mathf.SmoothStep(minimum, maximum, t), 0f);
			yield return null;
		}
	}
	
	public virtual IEnumerator  contractor ( bool  isOk  ){
		startTime = Time.time;
		// Stops below 0.01 rather than at 0; slotDeleteCancel reads the same threshold to re-arm
		// its click guard.
		while (transform.localScale.x >0.01f) {
			float t = (Time.time - startTime) / duration;
			transform.localScale = new Vector3( Mathf.SmoothStep(maximum, minimum, t), Mathf.SmoothStep(maximum, minimum, t), 0f);
			yield return null;
		}
		for(int i=0;i<transform.childCount;i++){
			((Image)transform.GetChild(i).GetComponent(typeof(Image))).enabled = false;
		}
		
	
		for (int i = 0; i < sl.transform.childCount; i ++) {
			if(sl.transform.GetChild(i).name==caller){
				for(int j =0;j< sl.transform.GetChild(i).transform.childCount ; j++){
					if (((SpriteRenderer) sl.transform.GetChild(i).GetChild(j).GetComponent(typeof(SpriteRenderer))).sortingOrder == 3){
						
						((DeleteSlot) sl.transform.GetChild(i).GetChild(j).GetComponent(typeof(DeleteSlot))).stopwiggle(isOk);
					}
				}
			}

		}
		uiDisable.enabled=false;

	}
}
