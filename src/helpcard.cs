/*
 * Opens the help panel: a tap on this GUI texture, when both isHelp and isHep are true, enables
 * the armor collider, clears its own isHelp and the review and contact flags, hides the texture
 * and starts helpMenuManager.moveUp on this component. helpMenuManager.moveDown later sets isHelp
 * back, while closeGate sets isHep.
 */
using UnityEngine;

[System.Serializable]
public class helpcard : MonoBehaviour {

	public bool isHelp = true;
	public bool isHep =true;
	private helpMenuManager helpCard;
	private SendToReview rev;
	private SendToContact con;
	private GameObject arm;

	// Use this for initialization
	public virtual void  Start (){
		helpCard = (helpMenuManager) GameObject.FindGameObjectWithTag ("helpCard").GetComponent (typeof(helpMenuManager));
		rev = (SendToReview) GameObject.FindGameObjectWithTag ("review").GetComponent (typeof(SendToReview));
		con = (SendToContact) GameObject.FindGameObjectWithTag ("contact").GetComponent (typeof(SendToContact));
		arm = GameObject.FindGameObjectWithTag("armor");

	}

	// Update is called once per frame
	public virtual void  Update (){
		if (Input.GetMouseButtonDown (0) && guiTexture.HitTest(Input.mousePosition) && isHelp && isHep) {
			((BoxCollider)arm.GetComponent(typeof(BoxCollider))).enabled=true;
					isHelp = false;
			rev.isReview = false;
			con.isContact =false;
			((GUITexture)transform.GetComponent(typeof(GUITexture))).enabled=false;
			deHider();
		}
	}
	
	public virtual void  deHider (){

		StartCoroutine_Auto(helpCard.moveUp());
	}
}
