/*
 * Builds and runs a paged grid of online save slots. It looks up a server address, asks that
 * server how many entries exist, and creates up to six slot objects. Each slot gets shadow,
 * thumbnail and icon children plus a matching screen-space label. Update starts GenerateSlots once
 * generation is flagged, GenerateSlots ends by calling ScaleUI, and ScaleUI starts RetriveSaves to
 * load each visible slot's thumbnail, caption and scene data. UpdateSlotLoc pages by renaming the
 * existing slots and labels to the next or previous index range, so a slot's name is its entry
 * index and is how its label is found.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class ManageWebSavesMenu : MonoBehaviour {

	/// <summary>
	/// Objects made by GenerateSlots, in creation order. They are only filled and cleared here;
	/// layout and loading walk the WebSlots children instead.
	/// </summary>
	private List<GameObject> slotList = new List<GameObject>();
	private List<GameObject> shadowList = new List<GameObject>();
	private List<GameObject> saveSprList = new List<GameObject>();
	private List<GameObject> closeList = new List<GameObject>();
	/// <summary>
	/// Load state per slot, indexed by sibling order. 0 means the thumbnail and caption still have
	/// to be fetched; 1 means loaded, or skipped because the slot is hidden.
	/// </summary>
	public List<int> spriteLoadList = new List<int>();
	private float[] scaleList;
	private float[] slotPosList;
	/// <summary>
	/// Parent of all slot objects. Its children are named with entry indices, or "0" for slots not
	/// in use.
	/// </summary>
	private GameObject sl;
	private GameObject menubg;

	private bool isStartScale = false;
	/// <summary>
	/// Request flag set from outside. Update consumes it only once the PlayerPrefsX generation flag
	/// is true.
	/// </summary>
	public bool isGenerateSlots = false;

	/// <summary>
	/// Uniform scale found by the search in ScaleUI and applied to every slot.
	/// </summary>
	private float globalScaleFact;

	private TextureDB sceneInfo;
	public GameObject loadScreen;
	public TabManager tabMan;
    public bool isGenerateable=false;
    /// <summary>
    /// Selects the rated endpoints for both the count query and the per-slot queries.
    /// </summary>
    public bool isRated=false;


	/// <summary>
	/// Starts on the first page of six entries and caches the tagged scene objects. Each tag must
	/// exist, because the component lookups are cast and used without checks.
	/// </summary>
	void Awake() {
		pageCount=0;
		lowInd=1;
		highInd=6;
        entryCount=0;
		scaleList = new float[3];
		slotPosList=new float[4];
		menubg=GameObject.FindGameObjectWithTag("MenuBg");
		sl=GameObject.FindGameObjectWithTag("WebSlots");
		sceneInfo=(TextureDB)GameObject.FindGameObjectWithTag("allTextures").GetComponent(typeof(TextureDB));
		banner=(FillBanner)GameObject.FindGameObjectWithTag("banner").GetComponent(typeof(FillBanner));

	}
    /// <summary>
    /// Total entries reported by the server. Slots named above it are hidden, and it drives the
    /// page count.
    /// </summary>
    public int entryCount=0;
    /// <summary>
    /// Inclusive entry range shown on the current page, e.g. 7 to 12 on the second page of six.
    /// </summary>
    private int lowInd=1;
    private int highInd=6;


	public Sprite loadingSprite;
	public Sprite loadingSpriteEr;
	/// <summary>
	/// Set by ClearSlots so that a later ScaleUI pass tears the grid down instead of starting
	/// thumbnail loading.
	/// </summary>
	private bool slotGenStop=false;
	public GameObject errorCom;
	public GameObject userText;
	public GameObject userTextMaster;
	public GameObject back;
	public GameObject forward;
	private int pageCount=0;
	/// <summary>
	/// Guards UpdateSlotLoc against a second page turn while one is being applied.
	/// </summary>
	private bool stopTurn=false;
	public Text pagesCounter;
	
	private FillBanner banner;

	/// <summary>
	/// Clearing isGenerateSlots before starting the coroutine makes each request run GenerateSlots
	/// exactly once.
	/// </summary>
	void Update() {
		if(PlayerPrefsX.GetBool("Generation Done")){
			if(isGenerateSlots){
				isGenerateSlots=false;
				slotGenStop=false;
				StartCoroutine("GenerateSlots");
			}

			if(isStartScale){
			}
		}
	}
	
	
	/// <summary>
	/// Lays out the current slots. It snaps the index range, renames the slots, finds one uniform
	/// scale, places slots in rows with their labels below, shows only indices 1..entryCount,
	/// updates paging, then either resumes loading or tears down after ClearSlots.
	/// </summary>
	public void ScaleUI() {
		
		// Loading is paused while slots are renamed and moved; it is restarted at the end of this
		// method.
		StopCoroutine("RetriveSaves");
		// World position of the screen's top-right corner, used below as the size reference on
		// both axes.
		Vector3 worldExtents = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		
		bool BreakNow=false;
		int tempLow=lowInd;
        // Example with noOfSlots 4 and lowInd 7: 7/4 is 1, so lowInd becomes 5 and highInd becomes
        // 8. lowInd 1 always stays 1.
        lowInd=(tempLow/GetComponent<ManageUiMenu>().noOfSlots)*GetComponent<ManageUiMenu>().noOfSlots+1;
		highInd=lowInd+(GetComponent<ManageUiMenu>().noOfSlots-1);
        for (int i=0; i<sl.transform.childCount; i++) {
            // Child i is named lowInd+i. Those names are what labels, RetriveSaves and
            // UpdateSlotLoc use as entry indices.
            sl.transform.GetChild(i).name=(lowInd+i).ToString();
            // In layout 1, children past noOfSlots are named "0" so they get no label and stay
            // hidden.
            if(GetComponent<ManageUiMenu>().layout==1 && i>GetComponent<ManageUiMenu>().noOfSlots-1)sl.transform.GetChild(i).name="0";
		}
		
		float usedX = 0;
		float usedY = 0;
		int column=0;
        
		// BreakNow is never reset, so only the first child runs the scale search. Later children
		// skip the while loop and take the same globalScaleFact.
		for (; column < sl.transform.childCount; column++) {
			((SpriteRenderer)sl.transform.GetChild(column).GetComponent("SpriteRenderer")).renderer.sortingLayerID=2;
			float difference = 0;
			// count grows by 0.01 per pass, so the search starts at one tenth of the reference and
			// steps upward.
			float count=.1f;
			while (BreakNow==false) {
				if(GetComponent<ManageUiMenu>().layout==0){
					sl.transform.GetChild(column).transform.localScale = new Vector3(1, 1, 1);
					// Sets the width to count times worldExtents.x (measured at unit scale), then
					// copies that factor to y to keep the sprite's proportions.
					sl.transform.GetChild(column).transform.localScale = new Vector3(count*worldExtents.x/(sl.transform.GetChild(column).renderer.bounds.size.x)
					                                                                 , sl.transform.GetChild(column).transform.localScale.x
					                                                                 , 1);
					sl.transform.GetChild(column).transform.localScale = new Vector3(sl.transform.GetChild(column).transform.localScale.x
					                                                                 , sl.transform.GetChild(column).transform.localScale.x
					                                                                 , 1);
					
					difference = ((1.7f)*worldExtents.y - sl.transform.GetChild(column).renderer.bounds.size.y);
					
					// Stops once the slot height reaches 30% of 1.7 × worldExtents.y, i.e. height
					// ≥ 0.51 × worldExtents.y.
					if (!(difference > 0.7f*((1.7f)*worldExtents.y))) {
						BreakNow = true;
					}
				}else{
					sl.transform.GetChild(column).transform.localScale = new Vector3(1, 1, 1);
					// Layout 1 fits by height instead: the y scale is count times worldExtents.y
					// over the unit-scale height, then copied to x.
					sl.transform.GetChild(column).transform.localScale = new Vector3(1
					                                                                 , count*worldExtents.y/(sl.transform.GetChild(column).renderer.bounds.size.y)
					                                                                 , sl.transform.GetChild(column).transform.localScale.y);
					sl.transform.GetChild(column).transform.localScale = new Vector3(sl.transform.GetChild(column).transform.localScale.y
					                                                                 , sl.transform.GetChild(column).transform.localScale.y
					                                                                 , sl.transform.GetChild(column).transform.localScale.z);

					difference = ((1.2f)*worldExtents.y - ((sl.transform.GetChild(column).renderer.bounds.size.y*3)+0.04f));
					
					// Stops once 3 × height + 0.04 exceeds 1.1 × worldExtents.y, so three rows
					// just fill the 1.2 × worldExtents.y band minus a 0.1 margin.
					if (difference < 0.1f*worldExtents.y) {
						BreakNow = true;
					}
				}
				count+=0.01f;
				// Updated every pass, so after the loop it holds the last scale tried, the first
				// that met the stop condition.
				globalScaleFact=sl.transform.GetChild(column).transform.localScale.x;

			}
			sl.transform.GetChild(column).transform.localScale = new Vector3(globalScaleFact
			                                                                 , sl.transform.GetChild(column).transform.localScale.x
			                                                                 , 1);
			sl.transform.GetChild(column).transform.localScale = new Vector3(globalScaleFact
			                                                                 ,globalScaleFact
			                                                                 , 1);
			// Half the slot width as a fraction of worldExtents.x plus a 0.05 margin, and the full
			// height as a fraction of worldExtents.y plus 0.02. Layout 1 uses these for spacing.
			usedX=sl.transform.GetChild(column).renderer.bounds.size.x*0.5f/worldExtents.x+0.05f;
			usedY = sl.transform.GetChild(column).renderer.bounds.size.y/worldExtents.y  + 0.02f;
			
			
		}
		float startpos=0;
		float rowStartX=0;
		float xStep=0;
		float rowY=0;
		float rowStep=0;
		if(GetComponent<ManageUiMenu>().layout==0){
			// Layout 0 is a three-column grid: columns at -0.5, 0 and +0.5 of worldExtents.x, the
			// first row at 0.3 × worldExtents.y, rows 0.6 × worldExtents.y apart.
			startpos=(-0.5f)*worldExtents.x;
			rowStartX=(-0.5f)*worldExtents.x;
			rowY=(0.3f)*worldExtents.y;
			xStep=(0.5f)*worldExtents.x;
			rowStep=(0.6f)*worldExtents.y;
		}else{
			// Layout 1 is two columns centred at ±usedX × worldExtents.x, so neighbours sit one
			// slot width plus margin apart, with rows usedY+0.02 apart.
			startpos=-usedX*worldExtents.x;
			rowStartX=-usedX*worldExtents.x;
			rowY=usedY*worldExtents.y;
			xStep=2*usedX*worldExtents.x;
			rowStep=(usedY+0.02f)*worldExtents.y;
		}
		column=0;
		for (; column < sl.transform.childCount; column++) {
			// Position of the slot within its page. Example with noOfSlots 6 and highInd 12: the
			// page base is (11/6)×6 = 6, so slot "9" is on-screen index 3.
			int tempSetLowMap=((highInd-1)/GetComponent<ManageUiMenu>().noOfSlots);
			int SlotOnScreenIndex=int.Parse(sl.transform.GetChild(column).name)-(tempSetLowMap)*GetComponent<ManageUiMenu>().noOfSlots;
            sl.transform.GetChild(column).transform.position=new Vector3(startpos,
			                                                             rowY,
			                                                             sl.transform.GetChild(column).transform.position.z);

			startpos += (xStep);
			int LineBreaker=3;
			if(GetComponent<ManageUiMenu>().layout!=0)LineBreaker=2;
			// After every LineBreaker-th slot on the page, x returns to the row start and y drops
			// one row; slot 3 of six in layout 0 ends the first row.
			if(SlotOnScreenIndex%LineBreaker==0){
				startpos=rowStartX;
				rowY -= rowStep;
			}

            if(sl.transform.GetChild(column).name!="0"){
                // The label with the same name as the slot is moved to the slot's screen position
                // before being sized and offset.
                userTextMaster.transform.FindChild(sl.transform.GetChild(column).name).transform.position=Camera.main.WorldToScreenPoint(sl.transform.GetChild(column).transform.position);
                Vector3 pos1;
                pos1=Camera.main.WorldToScreenPoint(((SpriteRenderer)sl.transform.GetChild(column).gameObject.GetComponent(typeof(SpriteRenderer))).renderer.bounds.min);
                pos1.z=0;
                
                Vector3 pos2;
                pos2=Camera.main.WorldToScreenPoint(((SpriteRenderer)sl.transform.GetChild(column).gameObject.GetComponent(typeof(SpriteRenderer))).renderer.bounds.max);
                pos2.z=0;
                
                ((RectTransform) userTextMaster.transform.FindChild(sl.transform.GetChild(column).name).GetComponent(typeof(RectTransform))).sizeDelta = new Vector2((0.35f*(pos2.x-pos1.x)/Screen.width)*(1024),(0.1f*(pos2.y-pos1.y)/Screen.height)*(768));

                // Shifts the label down by 35% of the slot's screen height, then right by 20% of
                // its screen width.
                userTextMaster.transform.FindChild(sl.transform.GetChild(column).name).transform.position=new Vector3(userTextMaster.transform.FindChild(sl.transform.GetChild(column).name).transform.position.x
                                                                                                                      ,userTextMaster.transform.FindChild(sl.transform.GetChild(column).name).transform.position.y-(0.35f*(pos2.y-pos1.y)),
                                                                                                                      userTextMaster.transform.FindChild(sl.transform.GetChild(column).name).transform.position.z);
                userTextMaster.transform.FindChild(sl.transform.GetChild(column).name).transform.position=new Vector3(userTextMaster.transform.FindChild(sl.transform.GetChild(column).name).transform.position.x+(0.2f*(pos2.x-pos1.x)),
                                                                                                                      userTextMaster.transform.FindChild(sl.transform.GetChild(column).name).transform.position.y,
                                                                                                                      userTextMaster.transform.FindChild(sl.transform.GetChild(column).name).transform.position.z);
            }
		}
		slotPosList[3]= slotPosList[3]-slotPosList[2]-(0.0f);
		
		column=0;
		// Only slots named 1..entryCount stay active. With entryCount 14 on page 13..18, only 13
		// and 14 are shown.
		for (; column < sl.transform.childCount; column++) {
			sl.transform.GetChild(column).gameObject.SetActive(true);
			if(sl.transform.GetChild(column).name=="0" || int.Parse(sl.transform.GetChild(column).name)>entryCount)sl.transform.GetChild(column).gameObject.SetActive(false);
		}
		
		column=0;
		for (; column < userTextMaster.transform.childCount; column++) {
			userTextMaster.transform.GetChild(column).gameObject.SetActive(true);
			if(userTextMaster.transform.GetChild(column).name=="0" || int.Parse(sl.transform.GetChild(column).name)>entryCount)userTextMaster.transform.GetChild(column).gameObject.SetActive(false);
		}
		
		isStartScale=true;
		// Back is hidden on the first page; forward is hidden once the page reaches the last
		// entry.
		if(lowInd==1)back.SetActive(false);else back.SetActive(true);
		if(highInd>=entryCount)forward.SetActive(false);else forward.SetActive(true);

		// Ceiling division: 14 entries with 6 slots gives 2 with remainder 2, so 3 pages.
		pageCount=entryCount/GetComponent<ManageUiMenu>().noOfSlots;
		if((entryCount)-(pageCount)*GetComponent<ManageUiMenu>().noOfSlots !=0)pageCount+=1;

		// Current page number is highInd/noOfSlots, e.g. highInd 12 with 6 slots shows "2/3".
		pagesCounter.text=((highInd/GetComponent<ManageUiMenu>().noOfSlots).ToString()+"/"+pageCount.ToString());
		
		tabMan.ActivateMenu();


		// slotGenStop is set by ClearSlots; in that case the grid is removed again rather than
		// loaded.
		if(!slotGenStop)
			StartCoroutine("RetriveSaves");
		else{
			// Repeats ClearSlots' teardown, but leaves the labels and the error panel as they are.
			isStartScale=false;
			// Walks backwards so each GetChild(i) index stays valid while children are being
			// destroyed.
			for (int i=sl.transform.childCount-1; i>=0; i--) Destroy(sl.transform.GetChild(i).gameObject);
			back.SetActive(false);
			forward.SetActive(false);
			pageCount=0;
			closeList.Clear();
			saveSprList.Clear();
			shadowList.Clear();
			slotList.Clear();
			spriteLoadList.Clear();
			sceneInfo.ResetSceneInfo();
			sl.transform.position=new Vector3(0,sl.transform.position.y,sl.transform.position.z);
			pagesCounter.gameObject.SetActive(false);
			stopTurn=false;
		}
	}
	public void turnOn(){
		// Re-enables clicking on every slot, whether or not its thumbnail has loaded.
		for (int i=0; i<sl.transform.childCount; i++) ((BoxCollider)sl.transform.GetChild(i).GetComponent(typeof(BoxCollider))).enabled=true;
	}
	/// <summary>
	/// Stops generation and loading, returns to the first page of six and destroys all slots and
	/// labels. The slotGenStop flag it sets makes any later ScaleUI pass tear down instead of
	/// loading.
	/// </summary>
	public void ClearSlots() {
		slotGenStop=true;
		StopCoroutine("GenerateSlots");
		StopCoroutine("RetriveSaves");
			lowInd=1;
			highInd=6;
		for (int i=0; i<userTextMaster.transform.childCount; i++) Destroy(userTextMaster.transform.GetChild(i).gameObject);
		isStartScale=false;
		for (int i=sl.transform.childCount-1; i>=0; i--) Destroy(sl.transform.GetChild(i).gameObject);
		back.SetActive(false);
		forward.SetActive(false);
		pageCount=0;
		closeList.Clear();
		saveSprList.Clear();
		shadowList.Clear();
		slotList.Clear();
		spriteLoadList.Clear();
		sceneInfo.ResetSceneInfo();
		sl.transform.position=new Vector3(0,sl.transform.position.y,sl.transform.position.z);
		errorCom.SetActive(false);
		pagesCounter.gameObject.SetActive(false);
		stopTurn=false;
		
	}
	public void StopSlotInfoLoad() {
		StopCoroutine("RetriveSaves");
	}
	public void StartSlotInfoLoad() {
		StartCoroutine("RetriveSaves");
	}
    public IEnumerator GenerateSlots() {
        // A random value is appended so each lookup uses a different address.
        float pval=Random.value;


		WWW webQuery= new WWW("http://apps.example/appLinksToConnectTo?p="+pval);
		float end=0;
        // Polls for at most 5 seconds of accumulated frame time, or until the request finishes or
        // reports an error.
        while ((!webQuery.isDone)&&(webQuery.error==null) && end<5) {
            end += Time.deltaTime;
            yield return null;
        }
        // On error or timeout, any address stored in PlayerPrefs by an earlier run is kept.
        if (webQuery.error!=null || end >= 5) {
            Debug.Log(webQuery.error);
            webQuery.Dispose();
        }else{
			// Each response line is "label,address"; the address from the first line whose label
			// matches the fixed app label is stored.
			string[] connectionLinks = webQuery.text.Split('\n');
			for (int i = 0; i < connectionLinks.Length; i++) {
				string[] temp=connectionLinks[i].Split(',');
				if(temp[0]=="Blox 3D Junior"){
					PlayerPrefs.SetString("LinkToConnect",temp[1]);
					break;
				}
				
			}
			banner.ReCheckBanner();
        }
		// A stored value of "NULL" shows the error panel and skips slot creation.
		if(PlayerPrefs.GetString("LinkToConnect")=="NULL")errorCom.SetActive(true);
		else{
		WWW w;
		if(!isRated)w= new WWW(PlayerPrefs.GetString("LinkToConnect")+"/BloxPhp/SceneCountRetrieve.php?pkgType=1");
		else w= new WWW(PlayerPrefs.GetString("LinkToConnect")+"/BloxPhp/SceneCountRatedRetrieve.php?pkgType=1");




		yield return w;
		if (w.error != null){
			errorCom.SetActive(true);
			Debug.Log(w.error);
		}else{

			// The count response body is parsed directly as an integer.
			entryCount=int.Parse(w.text);
			Sprite spr = null;
			Material mat= null;
			mat = (Material) Resources.Load("saveOverlay", typeof(Material));
				// At most six slot objects are ever created; paging reuses them by renaming rather
				// than creating more.
				int slotCountWeb=Mathf.Min(entryCount,6);
				// Same ceiling division as in ScaleUI, e.g. 14 entries with 6 slots gives 3 pages.
				// Zero entries leave the counter hidden.
				pageCount=entryCount/GetComponent<ManageUiMenu>().noOfSlots;
				if(entryCount-(pageCount)*GetComponent<ManageUiMenu>().noOfSlots !=0)pageCount++;
              
				if(pageCount!=0){
					pagesCounter.text="1/"+pageCount.ToString();
					pagesCounter.gameObject.SetActive(true);
				}

			for (int i=0; i < slotCountWeb; i++) {

				string slotName = (i+1).ToString();
				slotList.Add(new GameObject());
				slotList[i].name = slotName;
				slotList[i].AddComponent(typeof(SpriteRenderer));
				slotList[i].AddComponent(typeof(MenuSlotUnitCube));
				// The collider stays disabled so a slot can't be clicked until RetriveSaves has
				// loaded its data.
				slotList[i].AddComponent(typeof(BoxCollider));
				((BoxCollider)slotList[i].GetComponent(typeof(BoxCollider))).enabled=false;

				((BoxCollider)slotList[i].GetComponent(typeof(BoxCollider))).size=new Vector3(2.89f,2.98f,0.2f);
				spr = (Sprite)Resources.Load("Plain_Thumbnail_save_border", typeof(Sprite));
				((SpriteRenderer)slotList[i].GetComponent(typeof(SpriteRenderer))).sprite = spr;
				((SpriteRenderer)slotList[i].GetComponent(typeof(SpriteRenderer))).sortingLayerID = 2;
				((SpriteRenderer)slotList[i].GetComponent(typeof(SpriteRenderer))).sortingOrder = 1;
				slotList[i].transform.parent=GameObject.FindGameObjectWithTag("WebSlots").transform;
				// 0 marks the new slot as pending for RetriveSaves.
				spriteLoadList.Add(0);


				// The shadow child uses sortingOrder -2, so it draws behind both the frame and the
				// thumbnail.
				shadowList.Add(new GameObject());
				shadowList[i].name = "Plain_Thumbnail_Shadow";
				shadowList[i].AddComponent(typeof(SpriteRenderer));
				spr = (Sprite)Resources.Load("Plain_Thumbnail_Shadow", typeof(Sprite));
				((SpriteRenderer)shadowList[i].GetComponent(typeof(SpriteRenderer))).sprite = spr;
				((SpriteRenderer)shadowList[i].GetComponent(typeof(SpriteRenderer))).color=new Color (0.404f,0.404f,0.404f,1);
				((SpriteRenderer)shadowList[i].GetComponent(typeof(SpriteRenderer))).sortingLayerID = 2;
				((SpriteRenderer)shadowList[i].GetComponent(typeof(SpriteRenderer))).sortingOrder = -2;
				shadowList[i].transform.parent = slotList[i].transform;
				shadowList[i].transform.localPosition = new Vector3(0.2f,(-0.2f),0);
				
				// The thumbnail child alone has sortingOrder -1; other methods find it among a
				// slot's children by that value.
				saveSprList.Add(new GameObject());
				saveSprList[i].name = "saveSpr";
				saveSprList[i].AddComponent(typeof(SpriteRenderer));
				((SpriteRenderer)saveSprList[i].GetComponent(typeof(SpriteRenderer))).sprite = loadingSprite;
				((SpriteRenderer)saveSprList[i].GetComponent(typeof(SpriteRenderer))).sortingLayerID = 2;
				((SpriteRenderer)saveSprList[i].GetComponent(typeof(SpriteRenderer))).sortingOrder = -1;
				
				((SpriteRenderer)saveSprList[i].GetComponent(typeof(SpriteRenderer))).renderer.material = mat;
				saveSprList[i].transform.parent = slotList[i].transform;
				saveSprList[i].transform.localPosition = new Vector3(0.03f,0.01f,0);
				
				// Small icon in the slot's top-right corner, drawn above everything with
				// sortingOrder 3.
				closeList.Add(new GameObject());
				closeList[i].name = "sCircled_X";
				closeList[i].AddComponent(typeof(SpriteRenderer));
				spr = Resources.Load("globe_small", typeof(Sprite)) as Sprite;
				((SpriteRenderer)closeList[i].GetComponent(typeof(SpriteRenderer))).sprite = spr;
				((SpriteRenderer)closeList[i].GetComponent(typeof(SpriteRenderer))).sortingLayerID = 2;
				((SpriteRenderer)closeList[i].GetComponent(typeof(SpriteRenderer))).sortingOrder = 3;
				closeList[i].transform.parent = slotList[i].transform;
				closeList[i].transform.localPosition = new Vector3(0.3f+1,0.3f+1,-0.01f);
				closeList[i].transform.localScale = new Vector3(0.4f,0.4f,1);

				// The label gets the slot's name, which is how ScaleUI and RetriveSaves find the
				// label for each slot.
				GameObject saveUserName =(GameObject) Instantiate(userText, Vector3.zero, Quaternion.identity);
				saveUserName.transform.SetParent(userTextMaster.transform,false);
                saveUserName.name = slotName;
				saveUserName.SetActive(true);
				saveUserName.transform.position=Camera.main.WorldToScreenPoint(slotList[i].transform.position);
				
			}
			// The page's upper index equals the number of slots created, e.g. 6, or 4 when only 4
			// entries exist.
			highInd=slotList.Count;
		}
		// Runs even if the count request failed, in which case the previous entryCount is used.
		ScaleUI();
		}
		
	}
	/// <summary>
	/// Turns a page: a positive i moves forward by noOfSlots and a negative i moves back. Each
	/// index in lowInd..highInd must have a slot and a label with that name.
	/// </summary>
	public void UpdateSlotLoc(int i) {
		if(!stopTurn){
			StopCoroutine("RetriveSaves");
			stopTurn=true;
			// Colliders are disabled here; RetriveSaves re-enables each one as its slot finishes
			// loading.
			for (int j=0; j<sl.transform.childCount; j++) ((BoxCollider)sl.transform.GetChild(j).GetComponent(typeof(BoxCollider))).enabled=false;
			if (i > 0) {
				for (int j=lowInd; j<=highInd; j++) {
					// With 6 slots, 14 entries and page 7..12, slots 7 and 8 become 13 and 14 and
					// stay shown. Slots 9..12 become 15..18, are hidden and marked 1 so they
					// aren't fetched.
					if((j+GetComponent<ManageUiMenu>().noOfSlots)>entryCount){
						sl.transform.Find(j.ToString()).gameObject.SetActive(false);
						spriteLoadList[sl.transform.Find(j.ToString()).transform.GetSiblingIndex()]=1;}
					else {
						sl.transform.Find(j.ToString()).gameObject.SetActive(true);
						spriteLoadList[sl.transform.Find(j.ToString()).transform.GetSiblingIndex()]=0;
					}
					// Puts the loading sprite back on the thumbnail child, found by its
					// sortingOrder of -1.
					for (int k=0; k<sl.transform.Find(j.ToString()).transform.childCount; k++) if(((SpriteRenderer)sl.transform.Find(j.ToString()).transform.GetChild(k).GetComponent(typeof(SpriteRenderer))).sortingOrder==-1){((SpriteRenderer)sl.transform.Find(j.ToString()).transform.GetChild(k).GetComponent(typeof(SpriteRenderer))).sprite=loadingSprite;break;}
					((Text)userTextMaster.transform.Find(j.ToString()).gameObject.GetComponent(typeof(Text))).text = string.Empty;
					// New names are always above highInd, so they never clash with a name still
					// waiting in this loop. Going back, names fall below lowInd for the same
					// reason.
					sl.transform.Find(j.ToString()).name=(j+GetComponent<ManageUiMenu>().noOfSlots).ToString();
					userTextMaster.transform.Find(j.ToString()).name=(j+GetComponent<ManageUiMenu>().noOfSlots).ToString();
				}
                	
				lowInd +=GetComponent<ManageUiMenu>().noOfSlots;
				highInd +=GetComponent<ManageUiMenu>().noOfSlots;
			}
			if (i < 0) {
				for (int j=lowInd; j<=highInd; j++) {
					// Going back, every slot is shown again and marked pending, because earlier
					// pages are always full.
					sl.transform.Find(j.ToString()).gameObject.SetActive(true);
					for (int k=0; k<sl.transform.Find(j.ToString()).transform.childCount; k++) if(((SpriteRenderer)sl.transform.Find(j.ToString()).transform.GetChild(k).GetComponent(typeof(SpriteRenderer))).sortingOrder==-1){((SpriteRenderer)sl.transform.Find(j.ToString()).transform.GetChild(k).GetComponent(typeof(SpriteRenderer))).sprite=loadingSprite;
						break;
					}
					((Text)userTextMaster.transform.Find(j.ToString()).gameObject.GetComponent(typeof(Text))).text = string.Empty;
					spriteLoadList[sl.transform.Find(j.ToString()).transform.GetSiblingIndex()]=0;
					sl.transform.Find(j.ToString()).name=(j-GetComponent<ManageUiMenu>().noOfSlots).ToString();
					userTextMaster.transform.Find(j.ToString()).name=(j-GetComponent<ManageUiMenu>().noOfSlots).ToString();


				}
				lowInd -=GetComponent<ManageUiMenu>().noOfSlots;
				highInd -=GetComponent<ManageUiMenu>().noOfSlots;
			}
			if(lowInd==1)back.SetActive(false);else back.SetActive(true);
			if(highInd>=entryCount)forward.SetActive(false);else forward.SetActive(true);

			// Example: after moving to 13..18 with 6 slots, the counter shows "3/3".
			pagesCounter.text=((highInd/GetComponent<ManageUiMenu>().noOfSlots).ToString()+"/"+pageCount.ToString());
			stopTurn=false;
			// Loading restarts for the slots just marked pending.
			StartCoroutine("RetriveSaves");
		}
	}
	
	/// <summary>
	/// Resolves the server address again, then loads each pending slot in sibling order. Each slot
	/// needs a data request and then an image request, handled one slot at a time.
	/// </summary>
	public IEnumerator RetriveSaves() {
		
        float pval=Random.value;
		
		WWW webQuery= new WWW("http://apps.example/appLinksToConnectTo?p="+pval);
	   float end=0;
        while ((!webQuery.isDone)&&(webQuery.error==null) && end<5) {
            end += Time.deltaTime;
            yield return null;
        }
        if (webQuery.error!=null || end >= 5) {
            Debug.Log(webQuery.error);
            webQuery.Dispose();
        }else{
			string[] connectionLinks = webQuery.text.Split('\n');
			for (int i = 0; i < connectionLinks.Length; i++) {
				string[] temp=connectionLinks[i].Split(',');
				if(temp[0]=="Blox 3D Junior"){
					PlayerPrefs.SetString("LinkToConnect",temp[1]);
					break;
				}
				
			}
			banner.ReCheckBanner();
        }

		for (int loadInd=0; loadInd<sl.transform.childCount; loadInd++) {
			// Skips slots already marked 1 and slots named "0".
			if (spriteLoadList[loadInd] == 0 && int.Parse(sl.transform.GetChild(loadInd).name)>0) {
            

				WWW w;
				// Unrated rows are counted back from the total: with entryCount 14, slot 1
				// requests row 14 and slot 14 requests row 1. Rated rows use the slot name
				// directly.
				if(!isRated)w= new WWW(PlayerPrefs.GetString("LinkToConnect")+"/BloxPhp/SlotDataRetrive.php"+"?pkgType=1&rowNum="+(entryCount-(int.Parse(sl.transform.GetChild(loadInd).name)-1)).ToString());
				else w= new WWW(PlayerPrefs.GetString("LinkToConnect")+"/BloxPhp/SlotRatedDataRetrive.php"+"?pkgType=1&rowNum="+(sl.transform.GetChild(loadInd).name));
				
				yield return w;
				// On failure the error sprite is shown and the state stays 0, so the slot is
				// requested again on the next run.
				if (w.error != null){
					Debug.Log("1"+w.error);
					for (int y=0; y<sl.transform.GetChild(loadInd).transform.childCount; y++) if(((SpriteRenderer)sl.transform.GetChild(loadInd).GetChild(y).GetComponent(typeof(SpriteRenderer))).sortingOrder==-1){
						((SpriteRenderer)sl.transform.GetChild(loadInd).GetChild(y).GetComponent(typeof(SpriteRenderer))).sprite=loadingSpriteEr;
				
				sl.transform.GetChild(loadInd).GetChild(y).localScale=new Vector3(1
				                                                                  ,1
				                                                                  ,1);
						// With the scale reset to 1, the error sprite is sized to 86% of the
						// frame's width and height.
						sl.transform.GetChild(loadInd).GetChild(y).localScale=new Vector3(1f*sl.transform.GetChild(loadInd).GetChild(y).localScale.x*0.86f*sl.transform.GetChild(loadInd).renderer.bounds.size.x/sl.transform.GetChild(loadInd).GetChild(y).renderer.bounds.size.x,
						                                                                  1f*sl.transform.GetChild(loadInd).GetChild(y).localScale.x*0.86f*sl.transform.GetChild(loadInd).renderer.bounds.size.y/sl.transform.GetChild(loadInd).GetChild(y).renderer.bounds.size.y,1);
						break;
					}
					
				} else {
					Texture2D temp=new Texture2D(256,256,TextureFormat.RGB24,false);
					// The response is split by '#'. Field 0 is scene info, field 1 is the image
					// address and field 2 is the caption.
					string[] slotData = w.text.Split('#');
					WWW imageQuery=new WWW(slotData[1]);
					yield return imageQuery;
					if(imageQuery.error!=null){
						Debug.Log("2"+imageQuery.error);
						for (int y=0; y<sl.transform.GetChild(loadInd).transform.childCount; y++) if(((SpriteRenderer)sl.transform.GetChild(loadInd).GetChild(y).GetComponent(typeof(SpriteRenderer))).sortingOrder==-1){
							((SpriteRenderer)sl.transform.GetChild(loadInd).GetChild(y).GetComponent(typeof(SpriteRenderer))).sprite=loadingSpriteEr;
							sl.transform.GetChild(loadInd).GetChild(y).localScale=new Vector3(1
							                                                                  ,1
							                                                                  ,1);
							
							
							sl.transform.GetChild(loadInd).GetChild(y).localScale=new Vector3(1f*sl.transform.GetChild(loadInd).GetChild(y).localScale.x*0.86f*sl.transform.GetChild(loadInd).renderer.bounds.size.x/sl.transform.GetChild(loadInd).GetChild(y).renderer.bounds.size.x,
							                                                                  1f*sl.transform.GetChild(loadInd).GetChild(y).localScale.x*0.86f*sl.transform.GetChild(loadInd).renderer.bounds.size.y/sl.transform.GetChild(loadInd).GetChild(y).renderer.bounds.size.y,1);
							break;
						}

					} else {
						// LoadImageIntoTexture replaces the placeholder's contents and size with
						// the downloaded image; the sprite's pivot is its centre.
						imageQuery.LoadImageIntoTexture(temp);
						Sprite spr=Sprite.Create(temp, new Rect(0,0, temp.width, temp.height), new Vector2(0.5f,0.5f));
						for (int y=0; y<sl.transform.GetChild(loadInd).transform.childCount; y++) if(((SpriteRenderer)sl.transform.GetChild(loadInd).GetChild(y).GetComponent(typeof(SpriteRenderer))).sortingOrder==-1){
							((SpriteRenderer)sl.transform.GetChild(loadInd).GetChild(y).GetComponent(typeof(SpriteRenderer))).sprite=spr;
							
							sl.transform.GetChild(loadInd).GetChild(y).localScale=new Vector3(1
							                                                                  ,1
							                                                                  ,1);
							
							// As with the error sprite, the thumbnail is stretched to 86% of the
							// frame on each axis, independently.
							sl.transform.GetChild(loadInd).GetChild(y).localScale=new Vector3(0.86f*sl.transform.GetChild(loadInd).GetChild(y).localScale.x*sl.transform.GetChild(loadInd).renderer.bounds.size.x/sl.transform.GetChild(loadInd).GetChild(y).renderer.bounds.size.x,
							                                                                  0.86f*sl.transform.GetChild(loadInd).GetChild(y).localScale.x*sl.transform.GetChild(loadInd).renderer.bounds.size.y/sl.transform.GetChild(loadInd).GetChild(y).renderer.bounds.size.y,1);
						}

						// Scene info is stored under the slot's sibling index, the same index
						// spriteLoadList uses.
						sceneInfo.SetNewSceneInfo(slotData[0],loadInd);
						spriteLoadList[loadInd]=1;

						((Text)userTextMaster.transform.FindChild(sl.transform.GetChild(loadInd).name).gameObject.GetComponent(typeof(Text))).text = slotData[2];

						((BoxCollider)sl.transform.GetChild(loadInd).GetComponent(typeof(BoxCollider))).enabled=true;
						// Frees assets no longer referenced, such as thumbnail sprites they
						// replaced.
						Resources.UnloadUnusedAssets();
					}
				}
			}
		}
		yield return null;
	}
}
