/*
 * Slides the help panel between a parked spot below the screen and the world origin. Start sizes
 * and parks it; helpcard starts moveUp, which also locks the menu slots; a tap once the panel is
 * up runs moveDown, which restores the slot, dot, help, review and contact inputs. isExiter marks
 * the panel as fully up.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class helpMenuManager : MonoBehaviour {
	private bool isExiter;

	private GameObject helpCard;
	private GameObject bg;
	private GameObject sl ;
	private GameObject arm;
	private SendToReview rev;
	private SendToContact con;
	private Vector3 Target = new Vector3(0, 0, 0);
	private Vector3 startPos;
	private GameObject dot;
	
	// Use this for initialization
	public virtual void  Start (){
		helpCard = GameObject.FindGameObjectWithTag ("menuHelp");
		dot = GameObject.FindGameObjectWithTag ("dots");
		rev = (SendToReview) GameObject.FindGameObjectWithTag ("review").GetComponent (typeof(SendToReview));
		con = (SendToContact) GameObject.FindGameObjectWithTag ("contact").GetComponent (typeof(SendToContact));
		bg = GameObject.FindGameObjectWithTag ("MenuBg");
		sl = GameObject.FindGameObjectWithTag ("MenuSlots");
		arm = GameObject.FindGameObjectWithTag("armor");
		// Top-right screen corner in world units; its negated y serves below as the bottom edge.
		Vector3 worldExtents = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width , Screen.height, 0 ) );

		Vector3 localScale= Vector3.one;
		// At unit start scale, extents 5 by 3 and bounds 2 by 2 give a scale of 2.5 by 2.4.
		localScale.x = 1.0f*worldExtents.x / GetComponent("SpriteRenderer").renderer.bounds.size.x;
		localScale.y = 1.6f*worldExtents.y/ GetComponent("SpriteRenderer").renderer.bounds.size.y;
		transform.localScale = localScale;

		// Bounds are read after rescaling, so the centre sits 0.6 of the new height below the
		// bottom edge, fully off screen; this becomes startPos.
		float temp = -worldExtents.y-0.6f*GetComponent("SpriteRenderer").renderer.bounds.size.y;
		Vector3 newPos = transform.position;
		newPos.y =temp;
		transform.position = newPos;
		startPos = transform.position;

		localScale.x = 2.0f*worldExtents.x / GetComponent("SpriteRenderer").renderer.bounds.size.x;
		localScale.y = 2.0f*worldExtents.y/ GetComponent("SpriteRenderer").renderer.bounds.size.y;

		// These factors use the rescaled bounds and stretch only the local-space collider size,
		// not the transform.
		float newX = (((BoxCollider) GetComponent(typeof(BoxCollider))).size.x)* localScale.x;
		Vector3 changeBC = ((BoxCollider) GetComponent(typeof(BoxCollider))).size ;
		changeBC.x = newX;
		((BoxCollider) GetComponent(typeof(BoxCollider))).size = changeBC;

		float newY = (((BoxCollider) GetComponent(typeof(BoxCollider))).size.y)*localScale.y;
		Vector3 changeBCy = ((BoxCollider) GetComponent(typeof(BoxCollider))).size ;
		changeBCy.y = newY;
		((BoxCollider) GetComponent(typeof(BoxCollider))).size = changeBCy;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}
	
	/// <summary>
	/// Locks every slot collider, and for slots named above 7 the order-3 child's too, so taps
	/// cannot reach the menu behind; each slot name must parse as an integer.
	/// </summary>
	public virtual IEnumerator  moveUp (){
		int i =0;
		while ( i < sl.transform.childCount ) {
			((BoxCollider) sl.transform.GetChild(i).GetComponent(typeof(BoxCollider))).enabled=false;
			if( int.Parse(sl.transform.GetChild(i).name) > 7){
				
				for(int h =0;h< sl.transform.GetChild(i).transform.childCount ; h++){
					if (((SpriteRenderer) sl.transform.GetChild(i).GetChild(h).GetComponent(typeof(SpriteRenderer))).sortingOrder == 3){
						
						((BoxCollider) sl.transform.GetChild(i).GetChild(h).GetComponent(typeof(BoxCollider))).enabled= false;
					}
				}
			}
			i ++;
		}
		float startTime = Time.time;
		while (transform.position.y < Target.y) {
			// t grows by 2 per second, so SmoothStep eases to y 0 in half a second; at t 1 it
			// returns exactly 0 and the loop ends.
			float t = (Time.time - startTime) / 0.5f;
			transform.position = new Vector3(transform.position.x, Mathf.SmoothStep(startPos.y, Target.y, t), transform.position.z);
			yield return null;
		}
		((BoxCollider) GetComponent(typeof(BoxCollider))).enabled=true;
		transform.position = Target;
		isExiter = true;
	}
	
	public virtual void  OnMouseDown (){
		if(isExiter){
			StartCoroutine_Auto(moveDown());
		}
	}
	
	/// <summary>
	/// The collider goes off first, so further taps cannot start a second slide back.
	/// </summary>
	public virtual IEnumerator  moveDown (){
		((BoxCollider) GetComponent(typeof(BoxCollider))).enabled=false;
		float startTime = Time.time;
		while (transform.position.y >startPos.y) {
			float t = (Time.time - startTime) / 0.5f;
			transform.position = new Vector3(transform.position.x,Mathf.SmoothStep(Target.y, startPos.y, t), transform.position.z);
			yield return null;
		}
		
		((BoxCollider)arm.GetComponent(typeof(BoxCollider))).enabled=false;
		// Re-sets the help, review and contact flags that helpcard cleared on opening.
		transform.position = startPos;
		((GUITexture)helpCard.GetComponent(typeof(GUITexture))).enabled = true;
		((helpcard) helpCard.GetComponent (typeof(helpcard))).isHelp = true;
		rev.isReview = true;
		con.isContact = true;
		string slotSaved = null;
		
		
		// Only slots whose name plus SlotSaved is true in PlayerPrefsX regain their colliders, so
		// empty slots stay locked.
		int i = 0;
		while ( i < sl.transform.childCount ) {
			slotSaved = sl.transform.GetChild(i).name+"SlotSaved";
			if (PlayerPrefsX.GetBool (slotSaved)) {
				((BoxCollider) sl.transform.GetChild(i).GetComponent(typeof(BoxCollider))).enabled=true;
				if( int.Parse(sl.transform.GetChild(i).name) > 7){
					
					for(int h =0;h < sl.transform.GetChild(i).transform.childCount ; h++){
						if (((SpriteRenderer) sl.transform.GetChild(i).GetChild(h).GetComponent(typeof(SpriteRenderer))).sortingOrder == 3){
							
							((BoxCollider) sl.transform.GetChild(i).GetChild(h).GetComponent(typeof(BoxCollider))).enabled= true;
						}
					}
				}
			}
			
			i ++;
		}
		for(int j =0; j < dot.transform.childCount; j++){
			if(dot.transform.GetChild(j).name !="w")
				((BoxCollider) dot.transform.GetChild(j).GetComponent(typeof(BoxCollider))).enabled=true;
		}
		isExiter = false;
		
		
		
	}
}
