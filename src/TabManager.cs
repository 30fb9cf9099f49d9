/*
 * Runs the menu tabs held as children of this object. Selecting a tab grows its Animator, shows
 * the load indicator and has the menuglobal slot managers clear and regenerate: tab 0 fills local
 * slots through ManageUiMenu, and tabs 1 and 2 request web saves, rated or not. ActivateMenu hides
 * the indicator and, only for tab 0, re-enables the menu collider and turns the local menu on.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TabManager : MonoBehaviour {
	public GameObject loadIndicator;
	private GameObject slots;
	private GameObject menuMover;
	private int slotType;
	
	public Sprite HighlightSprite;
	public Sprite normalSprite;
	
	public Text uName;
	
	public virtual void Start (){
		// Any stored name except Anon is shown.
		if(PlayerPrefs.GetString("PlayerName") != "Anon")
			uName.text = PlayerPrefs.GetString("PlayerName");
		
		// slotType starts at -1 so that no tab counts as chosen before TabSelect(0) runs.
		slotType = -1;
		slots = GameObject.FindGameObjectWithTag("menuglobal");
		menuMover = GameObject.FindGameObjectWithTag("MenuBg");
        TabSelect(0);
    }
	
	public virtual void Update (){
	}
	
    public virtual void TabSelect (int i){
		// Selecting the tab that is already grown does nothing, so repeated clicks do not clear
		// and reload the slots.
		if(!transform.GetChild(i).GetChild(0).GetComponent<Animator>().GetBool("isGrow")){
			// The MenuBg collider stays off until ActivateMenu re-enables it, which happens only
			// for tab 0.
			menuMover.GetComponent<BoxCollider>().enabled = false;
			for(var a = 0; a < transform.childCount; a++){
				transform.GetChild(a).GetChild(0).GetComponent<Animator>().SetBool("isGrow", false);
			}
			transform.GetChild(i).GetChild(0).GetComponent<Animator>().SetBool("isGrow", true);
			slotType = i;
			
			loadIndicator.SetActive(true);
			// The web tabs hide the indicator again when LinkToConnect holds the string NULL.
			if(i > 0 && PlayerPrefs.GetString("LinkToConnect") == "NULL"){
				loadIndicator.SetActive(false);
			}
			
			
			switch (slotType){
				case 0:
					if(PlayerPrefs.GetString("PlayerName") != "Anon")
						uName.text = PlayerPrefs.GetString("PlayerName");
					
					slots.GetComponent<ManageWebSavesMenu>().ClearSlots();
					slots.GetComponent<ManageUiMenu>().isGenerateSlots = true;
				break;
				case 1:
					uName.text = "";
					
					slots.GetComponent<ManageUiMenu>().ClearSlots();
					slots.GetComponent<ManageWebSavesMenu>().ClearSlots();
					slots.GetComponent<ManageWebSavesMenu>().isRated = true;
					slots.GetComponent<ManageWebSavesMenu>().isGenerateSlots = true;
				break;
				case 2:
					uName.text = "";
					
					slots.GetComponent<ManageUiMenu>().ClearSlots();
					slots.GetComponent<ManageWebSavesMenu>().ClearSlots();
					slots.GetComponent<ManageWebSavesMenu>().isRated = false;
					slots.GetComponent<ManageWebSavesMenu>().isGenerateSlots = true;
				break;
				
			}
		}
    }
	
    public virtual void TabHighlightOn (int i){
        transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = HighlightSprite;
    }
	
    public virtual void TabHighlightOff (int i){
        transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = normalSprite;
    }
	
	public virtual void ActivateMenu (){
		loadIndicator.SetActive(false);
		switch (slotType){
			case 0:
				menuMover.GetComponent<BoxCollider>().enabled = true;
				slots.GetComponent<ManageUiMenu>().turnOn();
			break;
		}
	}
}
