/*
 * Opens the parental gate when this object's GUI texture is clicked. It enables the collider on
 * the object tagged gateArmor and clears the help and review buttons' click flags.
 */
using UnityEngine;

[System.Serializable]
public class SendToContact : MonoBehaviour {
	public bool isContact = true;
	public bool isCon = true;
	
	private ParentalGateActivate pGate;
	private GameObject arm;
	private SendToReview rev;
	private helpcard help;
	
	public virtual void Start (){
		pGate = GameObject.FindGameObjectWithTag("menuglobal").GetComponent<ParentalGateActivate>();
		arm = GameObject.FindGameObjectWithTag("gateArmor");
		rev = GameObject.FindGameObjectWithTag("review").GetComponent<SendToReview>();
		help = GameObject.FindGameObjectWithTag("menuHelp").GetComponent<helpcard>();
	}
	public virtual void Update (){
		if(Input.GetMouseButtonDown(0) && guiTexture.HitTest(Input.mousePosition) && isContact && isCon){
			arm.GetComponent<BoxCollider>().enabled = true;
			pGate.activateGate();
			help.isHep = false;
			rev.isRev = false;
			// Clearing isCon stops later clicks from reopening the gate until the flag is set true
			// again.
			isCon = false;
		}
	}
}
