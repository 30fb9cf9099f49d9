/*
 * When the gate object is clicked, switches the parental gate off and hides it: its own collider,
 * the parent's sprite and the gate armor's collider are disabled, and the help, review and contact
 * components get their flags set. Start must have found these objects by tag before the first
 * click.
 */
using UnityEngine;

[System.Serializable]
public class closeGate : MonoBehaviour {
	private GameObject arm;
	private SendToReview rev;
	private helpcard help;
	private SendToContact con;
	private ParentalGateActivate pGate;

	
	// Use this for initialization
	public virtual void  Start (){
		arm = GameObject.FindGameObjectWithTag("gateArmor");
		con = (SendToContact) GameObject.FindGameObjectWithTag ("contact").GetComponent (typeof(SendToContact));
		help = (helpcard) GameObject.FindGameObjectWithTag ("menuHelp").GetComponent (typeof(helpcard));
		rev = (SendToReview) GameObject.FindGameObjectWithTag ("review").GetComponent (typeof(SendToReview));
		pGate = (ParentalGateActivate) GameObject.FindGameObjectWithTag ("menuglobal").GetComponent (typeof(ParentalGateActivate));
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}
	
	public virtual void  OnMouseUp (){
		pGate.isTouchy=false;
		pGate.deactivateGate();
		((BoxCollider) this.GetComponent (typeof(BoxCollider))).enabled=false;
		((SpriteRenderer) transform.parent.gameObject.GetComponent(typeof(SpriteRenderer))).enabled=false;
		((BoxCollider) arm.GetComponent(typeof(BoxCollider))).enabled=false;
		// helpcard also requires isHep to be true before it opens the help panel.
		help.isHep=true;
		rev.isRev=true;
		con.isCon=true;
	}
}
