/*
 * Guards bannerLink behind a two-finger swipe. activateGate shows gat, picks one of its first four
 * children at random, records that child's direction in gateName and sets isTouchy so Update
 * tracks touches. When a two-finger gesture ends with no third finger seen, reDir compares its
 * start and finish against that direction. On success it hides the gate, sets the help, review and
 * contact flags and opens the link, while deactivateGate only hides the gate and releases
 * uiDisabler.
 */
using UnityEngine;

[System.Serializable]
public class ParentalGateActivate : MonoBehaviour {
	public bool isTouchy;
	private bool isFinished;
	private Vector3 startPosition;
	private Vector3 finishPosition;
	private string gateName;
	private int redirector;
	private GameObject arm;
	private SendToReview rev;
	private helpcard help;
	private SendToContact con;
	public GameObject gat;
	public BoxCollider uiDisabler;
	public string bannerLink;
	private bool onlyTwoFinger;

	void  Start (){
		onlyTwoFinger = true;
		arm = GameObject.FindGameObjectWithTag("gateArmor");
		con = (SendToContact) GameObject.FindGameObjectWithTag ("contact").GetComponent (typeof(SendToContact));
		help = (helpcard) GameObject.FindGameObjectWithTag ("menuHelp").GetComponent (typeof(helpcard));
		rev = (SendToReview) GameObject.FindGameObjectWithTag ("review").GetComponent (typeof(SendToReview));
	}

	void  Update (){
		if(isTouchy){
			if(Input.touchCount == 2){
				for(int i = 0; i < Input.touches.Length; i++){
					if((Input.touches[i].phase != TouchPhase.Ended) && (Input.touches[i].phase != TouchPhase.Canceled)){
						if(Input.touches[i].phase == TouchPhase.Began){
							startPosition = Input.mousePosition;
						}
					}else if(Input.touches[i].phase == TouchPhase.Ended){
						finishPosition = Input.mousePosition;
						isFinished = true;
					}
				}
			}
				
			// A third finger at any point spoils only the gesture in progress, because
			// onlyTwoFinger is set back to true after each finished gesture.
			if(Input.touchCount > 2){
				onlyTwoFinger = false;
			}
			
			if(isFinished){
				isFinished = false;
				if(onlyTwoFinger){
					reDir();
				}
                onlyTwoFinger = true;
			}
		}
	}

	public virtual void  reDir (){
		bool isPassed = false;
		switch(gateName){
		case "0g":
			// Screen y grows upward, so "0g" needs a downward swipe longer than 40% of the screen
			// height. On a 1000-pixel-tall screen, a start y of 800 and a finish y of 350 pass
			// (450 > 400). "1g" and "2g" test leftward and rightward swipes against the width, and
			// "3g" tests an upward one.
			if(finishPosition.y < startPosition.y && Mathf.Abs(startPosition.y - finishPosition.y) > 0.4f * Screen.height ){
				isPassed = true;
			}
			break;
		case "1g":
			if(finishPosition.x < startPosition.x && Mathf.Abs(startPosition.x - finishPosition.x) > 0.4f * Screen.width ){
				isPassed = true;
			}
			break;
		case "2g":
			if(finishPosition.x > startPosition.x && Mathf.Abs(startPosition.x - finishPosition.x) > 0.4f * Screen.width ){
				isPassed = true;
			}
			break;
		case "3g":
			if(finishPosition.y > startPosition.y && Mathf.Abs(startPosition.y - finishPosition.y) > 0.4f * Screen.height ){
				isPassed = true;
			}
			break;
		}
		
		if(isPassed){
			for(int i = 0; i < gat.transform.childCount; i++){
				gat.transform.GetChild(i).gameObject.SetActive(false);
			}
			gat.SetActive(false);
			if(uiDisabler != null) uiDisabler.enabled = false;
			isTouchy = false;
			((BoxCollider) arm.GetComponent(typeof(BoxCollider))).enabled=false;
			help.isHep=true;
			rev.isRev=true;
			con.isCon=true;
			Application.OpenURL (bannerLink);
		}
	}

	public virtual void  activateGate (){
		if(uiDisabler != null) uiDisabler.enabled = true;
		gat.SetActive(true);
		// Integer Random.Range excludes the upper bound, so gateInd is 0 to 3 and matches the
		// child index used below; gat needs at least four children.
		int gateInd = Random.Range(0, 4);
		switch(gateInd){
		case 0:
			gateName = "0g";
			break;
		case 1:
			gateName = "1g";
			break;
		case 2:
			gateName = "2g";
			break;
		case 3:
			gateName = "3g";
			break;
		}
		((ScaleGates) gat.transform.GetChild(gateInd).gameObject.GetComponent(typeof(ScaleGates))).ScaleGate();
		gat.transform.GetChild(gateInd).gameObject.SetActive(true);

		isTouchy = true;
	}

	public virtual void  deactivateGate (){
		for(int i = 0; i < gat.transform.childCount; i++){
			gat.transform.GetChild(i).gameObject.SetActive(false);
		}
		gat.SetActive(false);
		
		if(uiDisabler != null) uiDisabler.enabled = false;
	}
}
