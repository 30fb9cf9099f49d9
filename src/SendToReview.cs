/*
 * Works like the contact button, but for review: a click on its GUI texture, while isReview and
 * isRev are both true, enables the gateArmor collider and opens the parental gate through
 * activateGate.
 */
using UnityEngine;

[System.Serializable]
public class SendToReview : MonoBehaviour {
	public bool isReview = true;
	public bool isRev = true;
	
	private ParentalGateActivate pGate;
	private GameObject arm;
	private SendToContact con;
	private helpcard help;
	
	public virtual void Start (){
		pGate = GameObject.FindGameObjectWithTag("menuglobal").GetComponent<ParentalGateActivate>();
		arm = GameObject.FindGameObjectWithTag("gateArmor");
		con = GameObject.FindGameObjectWithTag("contact").GetComponent<SendToContact>();
		help = GameObject.FindGameObjectWithTag("menuHelp").GetComponent<helpcard>();
	}
	public virtual void Update (){
		if(Input.GetMouseButtonDown(0) && guiTexture.HitTest(Input.mousePosition) && isReview && isRev){
			arm.GetComponent<BoxCollider>().enabled = true;
			pGate.activateGate();
			help.isHep = false;
			isRev = false;
			// The contact button's flag is cleared too, so that button also ignores clicks.
			con.isCon = false;
		}
	}
}
