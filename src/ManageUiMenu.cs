/*
 * Lays out a paged grid of save-slot sprites on a menu, and keeps the menu art and UI panels
 * fitted to the screen as its shape changes. Update waits for the "Generation Done" preference,
 * runs ScaleUI once, and then, whenever isGenerateSlots is raised, builds slot objects with
 * GeneratePage and places them with ScalePageUI. ScalePageUI names the slots by their 1-based
 * entry numbers (lowInd to highInd), sizes them, arranges them in a grid and starts the GenImg
 * coroutine. GenImg loads thumbnails into a TextureDB cache and finishes by calling activateSlot,
 * which picks sprites and toggles children. UpdateSlotLoc turns pages by renaming the same slot
 * objects, ClearSlots tears everything down, and CheckOrientation reruns ChangeLayout whenever the
 * width-versus-height test flips. GenImg is always started and stopped by its string name, which
 * StopCoroutine(string) requires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ManageUiMenu : MonoBehaviour
{
  /// <summary>
  /// Per-slot scale factors recorded by ScaleSlots for the slots named 1, 2 and 3; Start
  /// reallocates it to three entries.
  /// </summary>
  public float[] scaleList;
  /// <summary>
  /// X positions recorded by ScaleSlots for the slots named 1 to 4; index 3 is later replaced by
  /// its difference from index 2. Start reallocates it to four entries.
  /// </summary>
  public float[] slotPosList;

  /// <summary>
  /// Slot objects created by GeneratePage, indexed by slot number minus one; the three lists below
  /// hold each slot's shadow, loading-image and delete-button children at the same index.
  /// ClearSlots empties all four.
  /// </summary>
  private List <GameObject> slotList = new List<GameObject>();
  private List <GameObject> shadowList = new List<GameObject>();
  private List <GameObject> saveSprList = new List<GameObject>();
  private List <GameObject> closeList = new List<GameObject>();
  private GameObject menubg;
  private GameObject cam;
  private GameObject sl;
  private float ar;

  private int [] rots = {2, -5, -4, 4, -3, 1}; 
  /// <summary>
  /// Makes Update call ScaleUI only on the first frame after "Generation Done" is set.
  /// </summary>
  private bool isNew = true;
  /// <summary>
  /// Set from outside to request a rebuild; Update clears it and runs GeneratePage, then
  /// ScalePageUI.
  /// </summary>
  public bool isGenerateSlots = false;
  public bool isGenerateable = false;
  private bool isStartScale = false;

  private TextureDB texs;
  private bool isNewPage = true;


  private GameObject review;
  private GameObject contact;
  private GameObject menuHelp;
  private GameObject autoSave;

  private float globalScaleFact;
  
  public bool isScaling = true;

  public TabManager tabMan;
  
  //Detecting Orientation Change
  [System.NonSerialized]
  private  static DeviceOrientation orientation;
  
  // New UI integration
  public GameObject mainMenuHelp;
  public GameObject tabGrp;
  public GameObject back;
  public GameObject forward;
  public GameObject backW;
  public GameObject forwardW;
  
  // Pagination part
  private int pageCount = 0;
  /// <summary>
  /// Guard for UpdateSlotLoc; it is raised and lowered within the same call and is reset by
  /// ScalePageUI's teardown and by ClearSlots.
  /// </summary>
  private bool stopTurn = false;
  public UnityEngine.UI.Text pagesCounter;
  /// <summary>
  /// Lowest and highest 1-based entry numbers on the current page. The slot objects carry these
  /// numbers as their names, and UpdateSlotLoc finds them by that text.
  /// </summary>
  private int lowInd = 1;
  private int highInd = 6;
  /// <summary>
  /// Number of saved entries, read from the "UsedSlots" preference by GeneratePage; it limits
  /// paging and hides slots past the last entry.
  /// </summary>
  public int entryCount = 0;
  /// <summary>
  /// Set by ClearSlots so that a later ScalePageUI destroys the slots instead of loading images;
  /// Update clears it before regenerating.
  /// </summary>
  private bool slotGenStop = false;
  public Sprite loadingSprite;
  /// <summary>
  /// Slots per page. ChangeLayout sets 6 in both layouts, and the paging arithmetic divides by it,
  /// so it must never be zero.
  /// </summary>
  public int noOfSlots = 6;
  /// <summary>
  /// 0 when the screen is at least as wide as it is tall, 1 otherwise; ScalePageUI uses it to
  /// choose a three-column or a two-column grid.
  /// </summary>
  public int layout = 0;
  
  private GameObject deleteDialog;
  
  // Derender UI background while loading due to resource load bug
  public UnityEngine.UI.Image UiDeactivate;

  public FillBanner bannerinfo;
  //Glow Object
  public GameObject gat;
  /// <summary>
  /// Raised when ChangeLayout starts and lowered when GenImg finishes; Start also clears it.
  /// </summary>
  public bool glbalWiggleCtrl = false;

  // Use this for initialization
  public void  Start (){

    // Resets the paging state so a restarted component begins on page 1 with no entries.
    glbalWiggleCtrl = false;
    pageCount = 0;
    lowInd = 1;
    highInd = 6;
    entryCount = 0;

    noOfSlots = 6;
  // Example: 1920x1080 gives layout 0 and 1080x1920 gives layout 1; a square screen counts as
  // landscape.
  if(Screen.width >=Screen.height){
      layout = 0; //Landscape
      
    } else{
      layout = 1; // Portrait
    }
    
      // Fresh arrays replace any values set in the Inspector before ScaleSlots fills them.
      scaleList = new float [3];
      slotPosList = new float[4];
      autoSave = GameObject.FindGameObjectWithTag("extraautosave");
      ar = Screen.height/(float)Screen.width;
      
    menubg = GameObject.FindGameObjectWithTag("MenuBg");
    cam = GameObject.FindGameObjectWithTag("MainCamera");
    sl = GameObject.FindGameObjectWithTag("MenuSlots");

    texs = GameObject.FindGameObjectWithTag("allTextures").GetComponent<TextureDB>();
    texs.isNoExit = false;// Allow for 9th image etc

    review = GameObject.FindGameObjectWithTag ("review");
    contact = GameObject.FindGameObjectWithTag ("contact");
    menuHelp = GameObject.FindGameObjectWithTag ("menuHelp");
    
    deleteDialog = GameObject.FindGameObjectWithTag ("deleteBox");

    orientation = Input.deviceOrientation;

    //detect orientation change and start over from scratch
    StartCoroutine(ChangeLayout());
    // Started by string name, which StopCoroutine(string) requires for stopping it; the
    // ChangeLayout call above fits the art to the starting screen.
    StartCoroutine("CheckOrientation");
    
  }
	
	// Update is called once per frame
	public void  Update (){

    // Nothing happens until another component sets the "Generation Done" preference through
    // PlayerPrefsX.
    if (PlayerPrefsX.GetBool ("Generation Done")) 
		{
      if(isNew)
      {
        ScaleUI();
			  isNew = false;
      }
      // GeneratePage must run before ScalePageUI: it creates the slot children that ScalePageUI
      // names, sizes and places, and it sets entryCount, which the arrow and counter logic reads.
      if (isGenerateSlots) 
      { 
				isGenerateSlots=false;
        slotGenStop = false;
        GeneratePage();
        ScalePageUI();
      }

		}
	}
    

  /// <summary>
  /// Polls once per frame for the life of the component. Only a flip of the width-versus-height
  /// test triggers work, so turning between the two landscape orientations does nothing. On a flip
  /// it reruns ChangeLayout and has bannerinfo fetch its banner again.
  /// </summary>
  public IEnumerator  CheckOrientation (){
    
    // Tweakable UI
    //Loop Unending check for orientation
    int newLayout=0;
    while(true){
    if(Screen.width >=Screen.height){
      newLayout = 0; //Landscape
    } else{
      newLayout = 1; // Portrait
    }
    if(newLayout!=layout){
      layout = newLayout;
      StartCoroutine(ChangeLayout());
      bannerinfo.ReGetBanner();
    }
    yield return null;
    }
  }

  /// <summary>
  /// Refits the background, the two armor objects and the UI panels to the current screen. After a
  /// 0.1 second wait it rescales any existing web slots, menu slots and active gate children.
  /// </summary>
  public IEnumerator  ChangeLayout (){
      
    glbalWiggleCtrl = true;
    
    int newLayout = 0;
    Vector3 rescale = Vector3.one;
    // The world point of the top-right screen corner serves as the half-width and half-height of
    // the view, and the factor 2 below turns it into the full size; this fits a camera centred on
    // the origin. Example: extents (5, 3) and a background of 2.5 by 1.5 units at scale one give a
    // rescale of (4, 4), so the sprite spans 10 by 6 units.
    Vector3 worldExtents = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height, 0));
    
    // Scale is reset first because renderer bounds include the current scale; without the reset,
    // the ratio would compound on every call.
    menubg.transform.localScale = Vector3.one;
    rescale.x = 2f * worldExtents.x / menubg.GetComponent<SpriteRenderer>().renderer.bounds.size.x;
    rescale.y = 2f * worldExtents.y / menubg.GetComponent<SpriteRenderer>().renderer.bounds.size.y;
    menubg.transform.localScale = rescale;
    
    // Both armor objects get the same stretch, and the next two lines copy the background's
    // collider size onto their box colliders.
    GameObject.FindGameObjectWithTag("armor").transform.localScale = rescale;
    GameObject.FindGameObjectWithTag("gateArmor").transform.localScale = rescale;
    
    
    ((BoxCollider)GameObject.FindGameObjectWithTag("armor").GetComponent(typeof(BoxCollider))).size = ((BoxCollider)menubg.GetComponent(typeof(BoxCollider))).size;
    ((BoxCollider)GameObject.FindGameObjectWithTag("gateArmor").GetComponent(typeof(BoxCollider))).size = ((BoxCollider)menubg.GetComponent(typeof(BoxCollider))).size;

    if(Screen.width >=Screen.height){
      newLayout = 0; //Landscape
      
    } else{
      newLayout = 1; // Portrait
    }
    
    // noOfSlots is 6 in both branches. The offsets below are fixed pixel insets in landscape and
    // fractions of each panel's measured rect in portrait.
    layout = newLayout; 
    switch(layout){
      //0 is Landscape
      case 0: noOfSlots = 6;
      ((RectTransform)mainMenuHelp.GetComponent(typeof(RectTransform))).offsetMax = new Vector2(-11.45f,-14.35f);
      ((RectTransform)mainMenuHelp.GetComponent(typeof(RectTransform))).offsetMin = new Vector2(11.45f, 14.35f);
      
      
      ((RectTransform)back.GetComponent(typeof(RectTransform))).offsetMin = new Vector2(0f, 0f);
      ((RectTransform)back.GetComponent(typeof(RectTransform))).offsetMax = new Vector2(0, 0);
      ((RectTransform)forward.GetComponent(typeof(RectTransform))).offsetMin = new Vector2(0f, 0f);
      ((RectTransform)forward.GetComponent(typeof(RectTransform))).offsetMax = new Vector2(0, 0);
      
      ((RectTransform)backW.GetComponent(typeof(RectTransform))).offsetMin = new Vector2(0f, 0f);
      ((RectTransform)backW.GetComponent(typeof(RectTransform))).offsetMax = new Vector2(0, 0);
      ((RectTransform)forwardW.GetComponent(typeof(RectTransform))).offsetMin = new Vector2(0f, 0f);
      ((RectTransform)forwardW.GetComponent(typeof(RectTransform))).offsetMax = new Vector2(0, 0);
      
      ((RectTransform)deleteDialog.GetComponent(typeof(RectTransform))).offsetMin = new Vector2(0f, 0f);
      ((RectTransform)deleteDialog.GetComponent(typeof(RectTransform))).offsetMax = new Vector2(0, 0);
      // This is a screen-pixel position: on a 1920-wide screen the tab group's x becomes 960 here
      // and 1171.2 in portrait.
      float height = 0.5f*Screen.width;
      Vector3 pos = tabGrp.transform.position;
      pos.x = height ;
      tabGrp.transform.position = pos;
      
      // autosave slot
      ((RectTransform)autoSave.GetComponent(typeof(RectTransform))).offsetMax = new Vector2(18f,-6.1f);
      ((RectTransform)autoSave.GetComponent(typeof(RectTransform))).offsetMin = new Vector2(15f, 9f);
      break;
      
      case 1: noOfSlots = 6;

      ((RectTransform)mainMenuHelp.GetComponent(typeof(RectTransform))).offsetMax = new Vector2(0,0);
      ((RectTransform)mainMenuHelp.GetComponent(typeof(RectTransform))).offsetMin = new Vector2(0, 0);
      // Offsets are zeroed first so that rect.height measures the panel stretched across its full
      // anchors. Raising the bottom edge by 55% of that height leaves the panel in the top 45%; a
      // 1000-pixel-tall panel gets an offsetMin.y of 550.
      float val = (((RectTransform)mainMenuHelp.GetComponent(typeof(RectTransform))).rect.height*0.55f);
      ((RectTransform)mainMenuHelp.GetComponent(typeof(RectTransform))).offsetMin = new Vector2(0,val);

      // Each arrow loses a quarter of its height at top and bottom and keeps the middle half. Its
      // rect is read without zeroing first, so the quarter is taken of the height left by the
      // previous offsets.
      val = ((RectTransform)back.GetComponent(typeof(RectTransform))).rect.height*0.25f;
      ((RectTransform)back.GetComponent(typeof(RectTransform))).offsetMin = new Vector2(0, val);
      ((RectTransform)back.GetComponent(typeof(RectTransform))).offsetMax = new Vector2(0, -val);
      val = ((RectTransform)forward.GetComponent(typeof(RectTransform))).rect.height*0.25f;
      ((RectTransform)forward.GetComponent(typeof(RectTransform))).offsetMin =new Vector2(0, val);
      ((RectTransform)forward.GetComponent(typeof(RectTransform))).offsetMax = new Vector2(0, -val);
      
      val = ((RectTransform)backW.GetComponent(typeof(RectTransform))).rect.height*0.25f;
      ((RectTransform)backW.GetComponent(typeof(RectTransform))).offsetMin = new Vector2(0, val);
      ((RectTransform)backW.GetComponent(typeof(RectTransform))).offsetMax = new Vector2(0, -val);
      val = ((RectTransform)forwardW.GetComponent(typeof(RectTransform))).rect.height*0.25f;
      ((RectTransform)forwardW.GetComponent(typeof(RectTransform))).offsetMin = new Vector2(0, val);
      ((RectTransform)forwardW.GetComponent(typeof(RectTransform))).offsetMax = new Vector2(0, -val);
      
      ((RectTransform)deleteDialog.GetComponent(typeof(RectTransform))).offsetMin = new Vector2(0f, 0f);
      ((RectTransform)deleteDialog.GetComponent(typeof(RectTransform))).offsetMax = new Vector2(0, 0);

      // After zeroing, the dialog is widened by 35% of its width on each side (negative
      // offsetMin.x, positive offsetMax.x) and shortened by 15% of its height at top and bottom.
      val = ((RectTransform)deleteDialog.GetComponent(typeof(RectTransform))).rect.height*0.15f;
      float wid = ((RectTransform)deleteDialog.GetComponent(typeof(RectTransform))).rect.width*0.35f;
      ((RectTransform)deleteDialog.GetComponent(typeof(RectTransform))).offsetMin = new Vector2(-wid,val);
      ((RectTransform)deleteDialog.GetComponent(typeof(RectTransform))).offsetMax = new Vector2(wid,-val);
      
      float height1 = 0.61f*Screen.width;
      Vector3 pos1 = tabGrp.transform.position;
      pos1.x = height1 ;
      tabGrp.transform.position = pos1;
      
      // autosave slot
      ((RectTransform)autoSave.GetComponent(typeof(RectTransform))).offsetMax = new Vector2(82f,-6.1f);
      ((RectTransform)autoSave.GetComponent(typeof(RectTransform))).offsetMin = new Vector2(26f, 0f);
      break;
    }
    
    // The rescaling below runs 0.1 seconds after the panel offsets above are set.
    yield return new WaitForSeconds(0.1f);

    
    // Each rescale runs only when its container has children, so nothing is laid out before slots
    // exist.
    if (GameObject.FindGameObjectWithTag("WebSlots").transform.childCount > 0) {
      ((ManageWebSavesMenu)gameObject.GetComponent(typeof(ManageWebSavesMenu))).ScaleUI();
    }
    if (GameObject.FindGameObjectWithTag("MenuSlots").transform.childCount > 0) {
      ScalePageUI();
    }
    
    // Inactive gate children are skipped; each active one must carry a ScaleGates component.
    for (int i = 0; i < gat.transform.childCount; i++) {
      if (gat.transform.GetChild(i).gameObject.activeSelf)
        ((ScaleGates)gat.transform.GetChild(i).gameObject.GetComponent(typeof(ScaleGates))).ScaleGate();
    }

  }

  //Initial UI placing
  public void  ScaleUI (){
    // Width over height: 1920x1080 gives about 1.78, so review gets a scale of (0.1, 0.178, 1),
    // and contact and help get (0.08, 0.142, 1).
    float aspectRatio = (float)Screen.width/Screen.height;
    // Sorting layers are set by raw ID, so the project's layer IDs must match 1 here and 2 for the
    // slots.
    menubg.GetComponent<SpriteRenderer>().renderer.sortingLayerID = 1;

    Vector3 worldExtents = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height, 0));
   
    // The key becomes "-1SlotSaved". When it is set, the autosave slot's image is shown and its
    // MenuSlotModel1 is marked active.
    string slotName = (-1)+"SlotSaved";
    
    if(PlayerPrefsX.GetBool(slotName)){
      ((UnityEngine.UI.Image)autoSave.GetComponent(typeof(UnityEngine.UI.Image))).enabled = true;
      ((MenuSlotModel1)autoSave.GetComponent(typeof(MenuSlotModel1))).isDeActive = false;
    }

    review.transform.localScale= new Vector3(0.1f, 0.1f*aspectRatio, 1);
    contact.transform.localScale= new Vector3(0.08f, 0.08f*aspectRatio, 1);
    menuHelp.transform.localScale= new Vector3(0.08f, 0.08f*aspectRatio, 1);
  }

  /// <summary>
  /// Names, sizes and positions the current page's slots, and updates the arrows and page counter.
  /// It then either restarts GenImg or, after ClearSlots, destroys the slots. Size is found by
  /// growing the first child until a fit test passes, and every child then takes that uniform
  /// scale.
  /// </summary>
  public void  ScalePageUI (){
    // Any running image load is stopped first, because GenImg reads the slot names that are about
    // to change.
    StopCoroutine("GenImg");

    Vector3 worldExtents = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height, 0));

   
    bool complete = false; 
    // Snaps lowInd to the first entry of its page. Integer division keeps values such as 1, 7 and
    // 13 unchanged (7/6 = 1, and 1*6+1 = 7), and highInd becomes the page's last entry, 12 for a
    // lowInd of 7.
    lowInd = (lowInd/noOfSlots)*noOfSlots + 1;
    highInd = lowInd + noOfSlots - 1;

    // Names follow child order, so child 0 becomes lowInd. In portrait, any child past noOfSlots
    // is named "0", which GenImg hides when more than seven slots are used.
    for (int i = 0; i < sl.transform.childCount; i++) {
      sl.transform.GetChild(i).name = (lowInd + i).ToString();

      if(layout==1 && i > noOfSlots-1)
        sl.transform.GetChild(i).name = "0";
    }


    // To Scale Page UI Elements accordingly
    float xoff = 0 ;
    float yoff = 0;
    int j = 0;

    // Only child 0 runs the size search. Its result lands in the field globalScaleFact, and every
    // child, child 0 included, then takes that uniform scale.
    for (; j < sl.transform.childCount; j++) {
      sl.transform.GetChild(j).GetComponent<SpriteRenderer>().renderer.sortingLayerID = 2;

      float detectScale = 0.1f;
      float checkStatus=0;

      if(j==0) {
        while(!complete){
          // Landscape: width is set to detectScale times the x extent, and height follows for a
          // uniform scale. The test passes once the slot is at least 0.3 * 1.7 = 0.51 of the y
          // extent tall; with a y extent of 5, that means a height of 2.55.
          if(layout==0){
            sl.transform.GetChild(j).transform.localScale = new Vector3(1,1,1);
            sl.transform.GetChild(j).transform.localScale = new Vector3(detectScale*worldExtents.x/sl.transform.GetChild(j).renderer.bounds.size.x, sl.transform.GetChild(j).transform.localScale.x, sl.transform.GetChild(j).transform.localScale.x);
            sl.transform.GetChild(j).transform.localScale = new Vector3(sl.transform.GetChild(j).transform.localScale.x, sl.transform.GetChild(j).transform.localScale.x, sl.transform.GetChild(j).transform.localScale.z);
            checkStatus = 1.7f*worldExtents.y - sl.transform.GetChild(j).renderer.bounds.size.y;
            if(checkStatus <= 0.7f*(1.7f*worldExtents.y)){
            complete = true;
            }
          }
          else{
            sl.transform.GetChild(j).transform.localScale = new Vector3(1,1,1);
            // Portrait: height is set to detectScale times the y extent, and width follows. The
            // test passes once three slot heights plus 0.04 fall short of 1.2 times the y extent
            // by less than 0.1 of it; with a y extent of 5, that needs a height above (5.5 - 0.04)
            // / 3 = 1.82.
            sl.transform.GetChild(j).transform.localScale = new Vector3(sl.transform.GetChild(j).transform.localScale.y, detectScale*worldExtents.y/sl.transform.GetChild(j).renderer.bounds.size.y, sl.transform.GetChild(j).transform.localScale.y);
            sl.transform.GetChild(j).transform.localScale = new Vector3(sl.transform.GetChild(j).transform.localScale.y, sl.transform.GetChild(j).transform.localScale.y, sl.transform.GetChild(j).transform.localScale.z);

            checkStatus = 1.2f*worldExtents.y - (3*sl.transform.GetChild(j).renderer.bounds.size.y + 0.04f);
            if(checkStatus < 0.1f*worldExtents.y) {
              complete = true;
            }
          }
          // Each pass grows the size by 0.01 of the extent, and globalScaleFact keeps the scale
          // from the pass that met the test.
          detectScale+=0.01f;
          globalScaleFact =  sl.transform.GetChild(j).transform.localScale.x;
          
        }
      }

      sl.transform.GetChild(j).transform.localScale = new Vector3(globalScaleFact, sl.transform.GetChild(j).transform.localScale.y, sl.transform.GetChild(j).transform.localScale.z);
      sl.transform.GetChild(j).transform.localScale = new Vector3(globalScaleFact, globalScaleFact, sl.transform.GetChild(j).transform.localScale.z);
      if(j==0){
        // These are half the slot's width and its full height as fractions of the extents, plus
        // margins; portrait uses them as column and row spacing. A slot 2 by 1.8 units with
        // extents (3, 5) gives an xoff of 0.383 and a yoff of 0.38.
        xoff = sl.transform.GetChild(j).renderer.bounds.size.x*0.5f/worldExtents.x + 0.05f ;
        yoff = sl.transform.GetChild(j).renderer.bounds.size.y/worldExtents.y +0.02f;
      }

    }

      float initx = 0f; 
      float inity = 0f;
      float maxx = 0f;
      float maxy = 0f;
      float xgap =0f;
      float ygap =0f;
      // The landscape grid is fixed: three columns at x = -0.5, 0 and 0.5 of the x extent, and
      // rows at +0.3 and -0.3 of the y extent.
      if(layout==0){
        initx = -0.5f*worldExtents.x;
        maxx =  -0.5f*worldExtents.x;
        inity = 0.3f*worldExtents.y;
        xgap = 0.5f*worldExtents.x;
        ygap = 0.6f*worldExtents.y;
      }
      else{
        // Portrait grid: two columns at -xoff and +xoff of the x extent, starting at yoff of the y
        // extent and stepping down by yoff + 0.02 per row.
        initx = -xoff*worldExtents.x;
        maxx =  -xoff*worldExtents.x;
        inity = yoff*worldExtents.y;
        xgap = 2*xoff*worldExtents.x;
        ygap = (yoff + 0.02f)*worldExtents.y;
      }
      
      // For vertical checking
    int compLines = 3;
    // Columns per row: a slot whose page position is a multiple of this value ends its row.
    compLines = (layout==1)?2:3;
    
    //Re-Arrangement of slot layout
      j=0;
    for (; j < sl.transform.childCount; j++) {
    
      // currentline is the slot's 1-based position on the page. For example, a highInd of 12 gives
      // previous = 1, so the slot named 9 is position 3, which ends the first row when there are
      // three columns.
      int previous = ((highInd-1)/noOfSlots);
      int currentline = int.Parse(sl.transform.GetChild(j).name) - previous*noOfSlots;

      // Placement follows child order, which matches page order because the children were named in
      // that order above.
      sl.transform.GetChild(j).position = new Vector3(initx ,sl.transform.GetChild(j).position.y, sl.transform.GetChild(j).position.z);
      sl.transform.GetChild(j).position = new Vector3(sl.transform.GetChild(j).position.x ,inity, sl.transform.GetChild(j).position.z);

      initx +=xgap ;

      if(currentline % compLines == 0){
          initx = maxx;
          inity = inity - ygap;
      }

        
    }
    slotPosList[3] = slotPosList[3] - slotPosList[2];

    isStartScale = true;
    
    // Derendering buttons if entry not eul
    if(lowInd==1){
        back.SetActive(false);
    } else{
        back.SetActive(true);
    }
    // Forward is hidden on the last page: with 13 entries, the third page has a highInd of 18,
    // which is at least 13.
    if(highInd >= entryCount) {
        forward.SetActive(false);
    } else{
        forward.SetActive(true);
    }
    // Ceiling division: 13 entries at 6 per page give 13/6 = 2 with a remainder, so 3 pages. The
    // counter shows highInd/noOfSlots, so a highInd of 12 reads "2/3".
    pageCount = entryCount /noOfSlots;
    if(entryCount - pageCount*noOfSlots!=0)
      pageCount++;
    
    pagesCounter.text = ((highInd/noOfSlots)).ToString() + "/" +  pageCount.ToString();
    
    // slotGenStop is true only after ClearSlots with no rebuild since. This teardown then repeats
    // ClearSlots, except that lowInd and highInd are left as they are.
    if(!slotGenStop)
      StartCoroutine("GenImg");
  else{
      isStartScale = false;
    // Children are destroyed from the last index down. Destroy takes effect at the end of the
    // frame, so childCount does not change while this loop runs.
    for (int i = sl.transform.childCount-1; i >= 0; i--)
        Destroy(sl.transform.GetChild(i).gameObject);

    back.SetActive(false);
    forward.SetActive(false);
    
    pageCount = 0;
    closeList.Clear();
    saveSprList.Clear();
    shadowList.Clear();
    slotList.Clear();

    float x = 0;
    sl.transform.position = new Vector3(x, sl.transform.position.y, sl.transform.position.z);

    pagesCounter.gameObject.SetActive(false);
    stopTurn = false;
  }
  }

  // Initial 1-6 slot unit cube positioning
  public void  ScaleSlots (){
    // Sizes the slots named 1 and up as a row that shrinks to the right, recording scales in
    // scaleList and x positions in slotPosList. Only the first child runs the size search, and
    // later children reuse globalScaleFact.
    float aspectRatio = (float)Screen.width/Screen.height;
    float getBinScale = 0.75f;

    Vector3 worldExtents = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height, 0));
    
    int loc;

    // Wraps the overshoot into 1..MaxSlots: MaxSlots 10 and OverShoot 3 give 13 % 10 = 3, while an
    // OverShoot of 10 gives 0, which maps to 10. A MaxSlots of 0 makes the modulo throw
    // DivideByZeroException.
    loc = (PlayerPrefs.GetInt("MaxSlots") + PlayerPrefs.GetInt("OverShoot"))%PlayerPrefs.GetInt("MaxSlots");
    if(loc == 0)
      loc = PlayerPrefs.GetInt("MaxSlots");

    bool checkLast = false;

    //Detecting if last slot is occupied with weird return bug
    if(PlayerPrefs.GetInt("UsedSlots") == PlayerPrefs.GetInt("MaxSlots")){
      // checkLast stays true only if every key from "8SlotSaved" up to the used-slot count is set.
      // With fewer than 8 used slots the loop is skipped and checkLast stays true.
      checkLast = true;
      string cName = null;
      for (int k = 8; k <= PlayerPrefs.GetInt("UsedSlots"); k++)
      {
        cName = k+"SlotSaved";
        if(!PlayerPrefsX.GetBool(cName)){
          checkLast = false;
          break;
        }
      }
    }
    
    // For Unit Cube Selection
    bool complete = false; 
    for (int i = 0; i < sl.transform.childCount; i++) {
      sl.transform.GetChild(i).GetComponent<SpriteRenderer>().renderer.sortingLayerID = 2;
      float detectScale = 0.1f;
      float checkStatus=0;

      // Because complete is declared outside the loop, only child 0 searches. The test passes once
      // the slot is at least 0.45 * 1.7 = 0.765 of the y extent tall, and each pass adds 0.05 of
      // the x extent.
      while(!complete){
        sl.transform.GetChild(i).transform.localScale = new Vector3(1,1,1);
        sl.transform.GetChild(i).transform.localScale = new Vector3(detectScale*worldExtents.x/sl.transform.GetChild(i).renderer.bounds.size.x, sl.transform.GetChild(i).transform.localScale.x, sl.transform.GetChild(i).transform.localScale.x);
        sl.transform.GetChild(i).transform.localScale = new Vector3(sl.transform.GetChild(i).transform.localScale.x, sl.transform.GetChild(i).transform.localScale.x, sl.transform.GetChild(i).transform.localScale.z);
        checkStatus = 1.7f*worldExtents.y - sl.transform.GetChild(i).renderer.bounds.size.y;
        if(checkStatus <= 0.55f*(1.7f*worldExtents.y)){
          complete = true;
        }
        detectScale += 0.05f;
        globalScaleFact =  sl.transform.GetChild(i).transform.localScale.x;
      }
      getBinScale = globalScaleFact;

      if(int.Parse(sl.transform.GetChild(i).name) == loc && PlayerPrefs.GetInt("UsedSlots") == PlayerPrefs.GetInt("MaxSlots")){
        if(checkLast){
          
          sl.transform.GetChild(i).transform.localScale = new Vector3(sl.transform.GetChild(i).transform.localScale.x + 0.1f, sl.transform.GetChild(i).transform.localScale.y, sl.transform.GetChild(i).transform.localScale.z);
          sl.transform.GetChild(i).transform.localScale = new Vector3(sl.transform.GetChild(i).transform.localScale.x, sl.transform.GetChild(i).transform.localScale.y + 0.1f, sl.transform.GetChild(i).transform.localScale.z);
        }
      }


      // Slot 1 is centred at x 0, 5% of the y extent above the origin, at full scale.
      if(int.Parse(sl.transform.GetChild(i).name) == 1){

        sl.transform.GetChild(i).transform.localScale = new Vector3(getBinScale, getBinScale, sl.transform.GetChild(i).transform.localScale.z);
        sl.transform.GetChild(i).transform.localScale = new Vector3(getBinScale, getBinScale, sl.transform.GetChild(i).transform.localScale.z);

        sl.transform.GetChild(i).transform.position= new Vector3(0, sl.transform.GetChild(i).transform.position.y, sl.transform.GetChild(i).transform.position.z);

        sl.transform.GetChild(i).transform.position= new Vector3(sl.transform.GetChild(i).transform.position.x, worldExtents.y*0.05f, sl.transform.GetChild(i).transform.position.z);


    scaleList[0] =sl.transform.GetChild(i).transform.localScale.x;
    slotPosList[0]=0;
      }
      else{
        float xoffset = 0.03f*worldExtents.x;
        float initx=0;
        int num = 0;
        
        bool begin = true;
        float xscale =0;
        // Walks from the slot's number down to 1, rescaling this same child at each step and
        // adding its widths plus a gap of 3% of the extent into initx. For slot 2: step one sets
        // scale g and initx = w/2; step two shrinks to 0.7g and adds the gap plus half of 0.7w,
        // giving x = 0.85w + 0.03 extent.
        for(int j=int.Parse(sl.transform.GetChild(i).name); j>0; j--){
          num++;
          
          if(begin){
            sl.transform.GetChild(i).transform.localScale = new Vector3(getBinScale, sl.transform.GetChild(i).transform.localScale.y, sl.transform.GetChild(i).transform.localScale.z);
            sl.transform.GetChild(i).transform.localScale = new Vector3(sl.transform.GetChild(i).transform.localScale.x ,getBinScale , sl.transform.GetChild(i).transform.localScale.z);

            xscale =  sl.transform.GetChild(i).renderer.bounds.size.x;

            initx +=  xscale*0.5f;
            begin = false;
            
          } else{

            // Only the second and third steps shrink: the second by one factor of 0.7 and the
            // third by two more. From slot 3 on, the size is therefore g times 0.7 cubed, about
            // 0.343g.
            if(num < 4){
              int local_name = int.Parse(sl.transform.GetChild(i).name) - j;

              for(;local_name>0; local_name--)
                getBinScale*=0.7f;
            }

            sl.transform.GetChild(i).transform.localScale = new Vector3(getBinScale, sl.transform.GetChild(i).transform.localScale.y, sl.transform.GetChild(i).transform.localScale.z);
            sl.transform.GetChild(i).transform.localScale = new Vector3(sl.transform.GetChild(i).transform.localScale.x ,getBinScale , sl.transform.GetChild(i).transform.localScale.z);

            xscale =  sl.transform.GetChild(i).renderer.bounds.size.x;
            // The last step adds only half a width, so initx ends at the slot's centre.
            if(j-1 == 0)
              initx = initx + xoffset + xscale*0.5f;
              else
              initx = initx + xoffset + xscale;
          }
          
        }

        // Only slots 2, 3 and 4 record values, and slot 4 records a position but no scale.
        if(int.Parse(sl.transform.GetChild(i).name) == 2){
          scaleList[1] =sl.transform.GetChild(i).transform.localScale.x;
          slotPosList[1]=initx;
        }
        if(int.Parse(sl.transform.GetChild(i).name) == 3){
          scaleList[2] =sl.transform.GetChild(i).transform.localScale.x;
          slotPosList[2]=initx;
        }
        if(int.Parse(sl.transform.GetChild(i).name) == 4){
          slotPosList[3]=initx;
        }

        sl.transform.GetChild(i).transform.position= new Vector3(initx, sl.transform.GetChild(i).transform.position.y, sl.transform.GetChild(i).transform.position.z);

        sl.transform.GetChild(i).transform.position= new Vector3(sl.transform.GetChild(i).transform.position.x, worldExtents.y*0.05f, sl.transform.GetChild(i).transform.position.z);
      }
      
    }
    slotPosList[3] = slotPosList[3] - slotPosList[2];
  }

  //For slot data retrival from PlayerPrefs
  public void  activateSlot (){

    int x = PlayerPrefs.GetInt ("UsedSlots");
    Sprite cSpr = new Sprite ();
    string slotSaved = null;

    // Chooses each slot's sprite from its name and its "<name>SlotSaved" flag. Slot 1 and slots 2
    // to 7 have fixed art when saved, any other name gets the save-border thumbnail, and every
    // unsaved slot gets the plain outline. Resources.Load returns null for a missing resource,
    // which leaves the slot with no sprite.
    for (int i = 0; i < sl.transform.childCount; i++) {
      string slotName = sl.transform.GetChild (i).name + "SlotSaved";
      if (sl.transform.GetChild (i).name == "1") {
        if (PlayerPrefsX.GetBool (slotName)) {
          cSpr = Resources.Load ("Unit_Cube", typeof(Sprite)) as Sprite;
          ((SpriteRenderer)sl.transform.GetChild (i).GetComponent (typeof(SpriteRenderer))).sprite = cSpr;
        } else {
          cSpr = Resources.Load ("Plain_Thumbnail_outline", typeof(Sprite)) as Sprite;
          ((SpriteRenderer)sl.transform.GetChild (i).GetComponent (typeof(SpriteRenderer))).sprite = cSpr;
        }
        //Depreciated
      } else if (sl.transform.GetChild (i).name == "2") {
        if (PlayerPrefsX.GetBool (slotName)) {
          cSpr = Resources.Load ("Model1", typeof(Sprite)) as Sprite;
          ((SpriteRenderer)sl.transform.GetChild (i).GetComponent (typeof(SpriteRenderer))).sprite = cSpr;
        } else {
          cSpr = Resources.Load ("Plain_Thumbnail_outline", typeof(Sprite)) as Sprite;
          ((SpriteRenderer)sl.transform.GetChild (i).GetComponent (typeof(SpriteRenderer))).sprite = cSpr;
        }
        //Depreciated
      } else if (sl.transform.GetChild (i).name == "3") {
        if (PlayerPrefsX.GetBool (slotName)) {
          cSpr = Resources.Load ("Model2", typeof(Sprite)) as Sprite;
          ((SpriteRenderer)sl.transform.GetChild (i).GetComponent (typeof(SpriteRenderer))).sprite = cSpr;
        } else {
          cSpr = Resources.Load ("Plain_Thumbnail_outline", typeof(Sprite)) as Sprite;
          ((SpriteRenderer)sl.transform.GetChild (i).GetComponent (typeof(SpriteRenderer))).sprite = cSpr;
        }
        //Depreciated
      } else if (sl.transform.GetChild (i).name == "4") {
        if (PlayerPrefsX.GetBool (slotName)) {
          cSpr = Resources.Load ("Model3", typeof(Sprite)) as Sprite;
          ((SpriteRenderer)sl.transform.GetChild (i).GetComponent (typeof(SpriteRenderer))).sprite = cSpr;
        } else {
          cSpr = Resources.Load ("Plain_Thumbnail_outline", typeof(Sprite)) as Sprite;
          ((SpriteRenderer)sl.transform.GetChild (i).GetComponent (typeof(SpriteRenderer))).sprite = cSpr;
        }
        //Depreciated
      } else if (sl.transform.GetChild (i).name == "5") {
        if (PlayerPrefsX.GetBool (slotName)) {
          cSpr = Resources.Load ("Model4", typeof(Sprite)) as Sprite;
          ((SpriteRenderer)sl.transform.GetChild (i).GetComponent (typeof(SpriteRenderer))).sprite = cSpr;
        } else {
          cSpr = Resources.Load ("Plain_Thumbnail_outline", typeof(Sprite)) as Sprite;
          ((SpriteRenderer)sl.transform.GetChild (i).GetComponent (typeof(SpriteRenderer))).sprite = cSpr;
        }
        //Depreciated
      } else if (sl.transform.GetChild (i).name == "6") {
        if (PlayerPrefsX.GetBool (slotName)) {
          cSpr = Resources.Load ("Model5", typeof(Sprite)) as Sprite;
          ((SpriteRenderer)sl.transform.GetChild (i).GetComponent (typeof(SpriteRenderer))).sprite = cSpr;
        } else {
          cSpr = Resources.Load ("Plain_Thumbnail_outline", typeof(Sprite)) as Sprite;
          ((SpriteRenderer)sl.transform.GetChild (i).GetComponent (typeof(SpriteRenderer))).sprite = cSpr;
        }
        //Depreciated
      } else if (sl.transform.GetChild (i).name == "7") {
        if (PlayerPrefsX.GetBool (slotName)) {
          cSpr = Resources.Load ("Model6", typeof(Sprite)) as Sprite;
          ((SpriteRenderer)sl.transform.GetChild (i).GetComponent (typeof(SpriteRenderer))).sprite = cSpr;
        } else {
          cSpr = Resources.Load ("Plain_Thumbnail_outline", typeof(Sprite)) as Sprite;
          ((SpriteRenderer)sl.transform.GetChild (i).GetComponent (typeof(SpriteRenderer))).sprite = cSpr;
        }
        //For Assigning save slots
      } else {
        if (PlayerPrefsX.GetBool (slotName)) {
          slotSaved = "saveSlot" + int.Parse(sl.transform.GetChild (i).name);
          cSpr = Resources.Load("Plain_Thumbnail_save_border", typeof(Sprite)) as Sprite;

          ((SpriteRenderer)sl.transform.GetChild (i).GetComponent (typeof(SpriteRenderer))).sprite = cSpr;
        } else {
          cSpr = Resources.Load ("Plain_Thumbnail_outline", typeof(Sprite)) as Sprite;
          ((SpriteRenderer)sl.transform.GetChild (i).GetComponent (typeof(SpriteRenderer))).sprite = cSpr;

        }
      }
      // For Rendering slots - deprecated since dont want to load unecessary wastage
      if (PlayerPrefsX.GetBool (slotName)) {
        // Saved slots show every child renderer; their colliders are left for turnOn to enable.
        for (int j = 0; j < sl.transform.GetChild (i).transform.childCount; j++) {
          ((SpriteRenderer)sl.transform.GetChild (i).GetChild (j).GetComponent (typeof(SpriteRenderer))).enabled = true;
        }
      } else {
        // Unsaved slots hide every child, switch off the delete button's collider (the child that
        // GeneratePage gives sorting order 3) and switch off the slot's own collider.
        for (int j = 0; j < sl.transform.GetChild (i).transform.childCount; j++) {
          ((SpriteRenderer)sl.transform.GetChild (i).GetChild (j).GetComponent (typeof(SpriteRenderer))).enabled = false;
          if (((SpriteRenderer)sl.transform.GetChild (i).GetChild (j).GetComponent (typeof(SpriteRenderer))).sortingOrder == 3) {
            ((BoxCollider)sl.transform.GetChild (i).GetChild (j).GetComponent (typeof(BoxCollider))).enabled = false;
          }

        }
        ((BoxCollider)sl.transform.GetChild (i).GetComponent (typeof(BoxCollider))).enabled = false;
      }
    }

    ((SendToReview)review.GetComponent (typeof(SendToReview))).isReview = true;
    ((SendToContact)contact.GetComponent (typeof(SendToContact))).isContact = true;
    ((helpcard)menuHelp.GetComponent (typeof(helpcard))).isHelp = true;
    // GenImg clears these three flags while it loads images; they are set back here when it
    // finishes.
    tabMan.ActivateMenu ();
  }

  /// <summary>
  /// Enables the slot and delete-button colliders of saved slots, which GeneratePage creates
  /// disabled, but only while the UiDeactivate image is hidden; unsaved slots are left untouched.
  /// </summary>
  public void  turnOn (){
    if(!UiDeactivate.enabled){
    for (int i = 0; i < sl.transform.childCount; i++) {
      string slotName = sl.transform.GetChild (i).name + "SlotSaved";
      if (PlayerPrefsX.GetBool (slotName)) {
        for (int j = 0; j < sl.transform.GetChild (i).transform.childCount; j++) {
          if (((SpriteRenderer)sl.transform.GetChild (i).GetChild (j).GetComponent (typeof(SpriteRenderer))).sortingOrder == 3) {
            ((BoxCollider)sl.transform.GetChild (i).GetChild (j).GetComponent (typeof(BoxCollider))).enabled = true;
          }           
        }
        ((BoxCollider)sl.transform.GetChild (i).GetComponent (typeof(BoxCollider))).enabled = true;
      }
    }
    }
  }

  //Pagination Control
  public void  UpdateSlotLoc ( int i  ){
    // Turns pages by renaming the existing slot objects: a positive i moves to the next page, a
    // negative i to the previous one, and zero only refreshes the arrows and restarts GenImg.
    // Every name from lowInd to highInd must exist among the children, because Transform.Find
    // returns null otherwise and the .gameObject access throws.
    if (!stopTurn) {
      // All slot colliders are switched off here and are not switched back on in this method.
      StopCoroutine ("GenImg");
      stopTurn = true;
      for (int j = 0; j < sl.transform.childCount; j++) {
        ((BoxCollider)sl.transform.GetChild (j).GetComponent (typeof(BoxCollider))).enabled = false;
      }

      //Left Arrow
      if (i > 0) {

        // Renaming in ascending order works because each new name, j + noOfSlots, lies above
        // highInd, so a later Find in this loop never hits a slot that was already renamed.
        for (int j = lowInd; j <= highInd; j++) {
          

          // Slots that would point past the last entry are hidden. With 9 entries on page 1 to 6,
          // slots 1 to 3 go on to show entries 7 to 9, and 4 to 6 are hidden.
          if (j + noOfSlots > entryCount) {
            sl.transform.Find (j.ToString ()).gameObject.SetActive (false);
          } else {
            sl.transform.Find (j.ToString ()).gameObject.SetActive (true);
          }
          

          for (int k = 0; k < sl.transform.Find (j.ToString ()).transform.childCount; k++) {
            // The child with sorting order -1 holds the image; it shows loadingSprite until GenImg
            // supplies the thumbnail.
            if (((SpriteRenderer)sl.transform.Find (j.ToString ()).transform.GetChild (k).GetComponent (typeof(SpriteRenderer))).sortingOrder == -1) {
              ((SpriteRenderer)sl.transform.Find (j.ToString ()).transform.GetChild (k).GetComponent (typeof(SpriteRenderer))).sprite = loadingSprite;
              float attempt = 1.0f;
              sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale = new Vector3 (attempt, sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale.y, sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale.z);
              sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale = new Vector3 (sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale.x, attempt, sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale.z);
              // Fits the image to 86% of the slot: scale is reset to 1 so the bounds give the raw
              // size, then the ratio is taken. A slot 2 units wide and a sprite 1 unit wide give
              // an x scale of 1.72.
              attempt = 0.86f * sl.transform.Find (j.ToString ()).renderer.bounds.size.x / sl.transform.Find (j.ToString ()).transform.GetChild (k).renderer.bounds.size.x;
              sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale = new Vector3 (attempt, sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale.y, sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale.z);
              attempt = 0.86f * sl.transform.Find (j.ToString ()).renderer.bounds.size.y / sl.transform.Find (j.ToString ()).transform.GetChild (k).renderer.bounds.size.y;
              sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale = new Vector3 (sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale.x, attempt, sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale.z);
              break;
            }  

          }
          
          sl.transform.Find (j.ToString ()).name = (j + noOfSlots).ToString ();

        }  
        lowInd = lowInd + noOfSlots;
        highInd = highInd + noOfSlots;
      }

      //Right Arrow
      if (i < 0) {

        // Going back, every slot is reactivated. Each new name, j - noOfSlots, lies below lowInd,
        // so the ascending loop never finds a slot it already renamed.
        for (int j = lowInd; j <= highInd; j++) {
          sl.transform.Find (j.ToString ()).gameObject.SetActive (true);

          for (int k = 0; k < sl.transform.Find (j.ToString ()).transform.childCount; k++) {
            if (((SpriteRenderer)sl.transform.Find (j.ToString ()).transform.GetChild (k).GetComponent (typeof(SpriteRenderer))).sortingOrder == -1) {
              ((SpriteRenderer)sl.transform.Find (j.ToString ()).transform.GetChild (k).GetComponent (typeof(SpriteRenderer))).sprite = loadingSprite;
              float attempt = 1.0f;
              sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale = new Vector3 (attempt, sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale.y, sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale.z);
              sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale = new Vector3 (sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale.x, attempt, sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale.z);
              attempt = 0.86f * sl.transform.Find (j.ToString ()).renderer.bounds.size.x / sl.transform.Find (j.ToString ()).transform.GetChild (k).renderer.bounds.size.x;
              sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale = new Vector3 (attempt, sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale.y, sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale.z);
              attempt = 0.86f * sl.transform.Find (j.ToString ()).renderer.bounds.size.y / sl.transform.Find (j.ToString ()).transform.GetChild (k).renderer.bounds.size.y;
              sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale = new Vector3 (sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale.x, attempt, sl.transform.Find (j.ToString ()).transform.GetChild (k).transform.localScale.z);
              break;
            }  

          }
          sl.transform.Find (j.ToString ()).name = (j - noOfSlots).ToString ();

        }

        lowInd = lowInd - noOfSlots;
        highInd = highInd - noOfSlots;
      }
      if (lowInd == 1) {
        back.SetActive (false);
      } else {
        back.SetActive (true);
      }
      if (highInd >= entryCount) {
        forward.SetActive (false);
      } else {
        forward.SetActive (true);
      }
      // pageCount keeps its value from the last GeneratePage or ScalePageUI; it is not recomputed
      // here.
      pagesCounter.text = ((highInd / noOfSlots)).ToString () + "/" + pageCount.ToString ();
      stopTurn = false;
      // Restarted by name so that the next page turn, ScalePageUI or ClearSlots can stop it with
      // StopCoroutine(string).
      StartCoroutine ("GenImg");
    }
  }

  //New Method of Generating images loaded and put on slots
  public IEnumerator  GenImg (){
        // Initiation of loop
          Sprite cSpr = new Sprite();
          string slotSaved = null;
        
		// Both passes run only when more than seven slots are used. The first loads missing
		// thumbnails into the TextureDB cache; the second shows or hides slots and applies the
		// cached images. Either way, the coroutine ends by calling activateSlot and clearing
		// glbalWiggleCtrl.
		if (PlayerPrefs.GetInt ("UsedSlots") > 7) {
			((SendToReview)review.GetComponent (typeof(SendToReview))).isReview = false;
			((SendToContact)contact.GetComponent (typeof(SendToContact))).isContact = false;
            ((helpcard)menuHelp.GetComponent(typeof(helpcard))).isHelp =  false;
          
		for (int i = 0; i < sl.transform.childCount; i++) {
				slotSaved = sl.transform.GetChild (i).name + "SlotSaved";
			// Only slots numbered 8 up to the used count load, and only while their cache entry
			// (number minus 8) is still empty. Slot 9, for example, uses entry 1 and the file
			// saveSlot9.
			if (int.Parse (sl.transform.GetChild (i).name) <= PlayerPrefs.GetInt ("UsedSlots") && int.Parse (sl.transform.GetChild (i).name) > 7 && !texs.CheckIfFilled (int.Parse (sl.transform.GetChild (i).name) - 8)) {
            Debug.Log("ll");
            // The new texture is a third of the screen in each dimension. LoadImageIntoTexture
            // resizes it to the loaded image, and an unsaved slot caches it blank.
            Texture2D tex = new Texture2D(Screen.width/3, Screen.height/3, TextureFormat.RGB24, false);

				if (PlayerPrefsX.GetBool (slotSaved)) {
					string imgPath = "file://" + Application.persistentDataPath + "/saveSlot" + sl.transform.GetChild (i).name + ".jpg";
					WWW www = new WWW (imgPath);
					// Each load yields, so the coroutine can be stopped between slots; entries
					// already filled stay in the cache and are skipped on the next run.
					yield return www;

                    // A failed .jpg read falls back to a .png file with the same slot name.
                    if (www.error != null)
                    {
                        imgPath = "file://" + Application.persistentDataPath + "/saveSlot" + sl.transform.GetChild(i).name + ".png";
                        WWW oldImgQuery = new WWW(imgPath);
                        yield return oldImgQuery;
                        oldImgQuery.LoadImageIntoTexture(tex);
                    }
                    else
                        www.LoadImageIntoTexture(tex);
				} 

			texs.FillElement (tex, int.Parse(sl.transform.GetChild(i).name) - 8);
			}
		}
		}

		if (PlayerPrefs.GetInt ("UsedSlots") > 7) {
			for (int i = 0; i < sl.transform.childCount; i++) {
				slotSaved = sl.transform.GetChild (i).name + "SlotSaved";

				// Name 0 (the portrait overflow) and names past entryCount are hidden; all the
				// rest are shown.
				if (int.Parse (sl.transform.GetChild (i).name) == 0 || int.Parse (sl.transform.GetChild (i).name) > entryCount) {
					sl.transform.GetChild (i).gameObject.SetActive (false);
				} else {
					sl.transform.GetChild (i).gameObject.SetActive (true);
				}

				// Slots 1 to 7 keep only their first child, the shadow, active.
				if (int.Parse (sl.transform.GetChild (i).name) <= 7 && int.Parse (sl.transform.GetChild (i).name) > 0) {
					for (int j = 1; j < sl.transform.GetChild (i).transform.childCount; j++) {

						sl.transform.GetChild (i).GetChild (j).gameObject.SetActive (false);
					}
				}
				if (int.Parse (sl.transform.GetChild (i).name) <= PlayerPrefs.GetInt ("UsedSlots") && int.Parse (sl.transform.GetChild (i).name) > 7 && PlayerPrefsX.GetBool (slotSaved)) {
                    
                    // One sprite is built from the whole cached texture with a centred pivot. It
                    // is then given to the sorting-order -1 child at 86% of the slot's size, the
                    // same fit as in UpdateSlotLoc.
                    cSpr = Sprite.Create(texs.GetElement(int.Parse(sl.transform.GetChild(i).name) - 8), new Rect(0, 0, texs.GetElement(int.Parse(sl.transform.GetChild(i).name) - 8).width, texs.GetElement(int.Parse(sl.transform.GetChild(i).name) - 8).height), new Vector2(0.5f, 0.5f));
					for (int j = 0; j < sl.transform.GetChild (i).transform.childCount; j++) {
                        
						sl.transform.GetChild (i).GetChild (j).gameObject.SetActive (true);
						if (((SpriteRenderer)sl.transform.GetChild (i).GetChild (j).GetComponent (typeof(SpriteRenderer))).sortingOrder == -1) {
							((SpriteRenderer)sl.transform.GetChild (i).GetChild (j).GetComponent (typeof(SpriteRenderer))).sprite = cSpr;
							
							float attempt = 1.0f;
							sl.transform.GetChild(i).GetChild(j).transform.localScale = new Vector3(attempt ,sl.transform.GetChild(i).GetChild(j).transform.localScale.y, sl.transform.GetChild(i).GetChild(j).transform.localScale.z);
							sl.transform.GetChild(i).GetChild(j).transform.localScale = new Vector3(sl.transform.GetChild(i).GetChild(j).transform.localScale.x ,attempt , sl.transform.GetChild(i).GetChild(j).transform.localScale.z);
							
							attempt = 0.86f*sl.transform.GetChild(i).renderer.bounds.size.x/sl.transform.GetChild(i).GetChild(j).renderer.bounds.size.x;
							sl.transform.GetChild(i).GetChild(j).transform.localScale = new Vector3(attempt ,sl.transform.GetChild(i).GetChild(j).transform.localScale.y, sl.transform.GetChild(i).GetChild(j).transform.localScale.z);
							attempt = 0.86f*sl.transform.GetChild(i).renderer.bounds.size.y/sl.transform.GetChild(i).GetChild(j).renderer.bounds.size.y;
							sl.transform.GetChild(i).GetChild(j).transform.localScale = new Vector3(sl.transform.GetChild(i).GetChild(j).transform.localScale.x ,attempt , sl.transform.GetChild(i).GetChild(j).transform.localScale.z);
							



						}
					}
				}

			}
        }
      // These steps run whether or not any image loaded; activateSlot then resets each slot's own
      // sprite and child renderers.
      PlayerPrefsX.SetBool("loadTex", true);
      isStartScale = true;
      activateSlot();
      glbalWiggleCtrl = false;
    }

    

	/// <summary>
	/// Removes all slot objects and paging state and stops image loading. slotGenStop stays true
	/// until Update regenerates, so if ChangeLayout triggers ScalePageUI in the meantime, it tears
	/// down rather than loads.
	/// </summary>
	public void  ClearSlots (){
		
		slotGenStop = true;
    StopCoroutine("GenImg");
		isStartScale = false;

    lowInd = 1;
    highInd = 6;
    for (int i = sl.transform.childCount-1; i >= 0; i--)
        Destroy(sl.transform.GetChild(i).gameObject);

    back.SetActive(false);
    forward.SetActive(false);
    
    pageCount = 0;
    closeList.Clear();
    saveSprList.Clear();
    shadowList.Clear();
    slotList.Clear();

    float x = 0;
    sl.transform.position = new Vector3(x, sl.transform.position.y, sl.transform.position.z);

    pagesCounter.gameObject.SetActive(false);
    stopTurn = false;
	}

  //Initial creation of empty slots (Sorting infront of curr creation is required for index) 

  public void  GeneratePage (){
      // Creates up to six blank slot objects, named 1 and up, under the MenuSlots object, each
      // with shadow, loading-image and delete-button children. The lists are appended to but
      // indexed by i - 1, so they must be empty on entry, as ClearSlots leaves them.
      entryCount = PlayerPrefs.GetInt("UsedSlots");

      
      Sprite cSpr = null;
      Material mat = null;
      
      mat = Resources.Load("saveOverlay", typeof(Material)) as Material;

    // At most six slots are created, whatever noOfSlots is; paging reuses these same objects by
    // renaming them.
    int localm = Mathf.Min(entryCount, 6);
    
    pageCount = entryCount /noOfSlots;
    if(entryCount - pageCount*noOfSlots!=0)
      pageCount++;
    
    // With no entries, the counter stays hidden and no slots are created.
    if(pageCount!=0){
      pagesCounter.text = "1/" +  pageCount.ToString();
       pagesCounter.gameObject.SetActive(true);
    }

    for (int i = 1; i <=localm; ++i) {
        string ii = (i).ToString ();
        
      slotList.Add(new GameObject());

      slotList[i-1].name = ii;
      slotList[i-1].AddComponent(typeof(SpriteRenderer));
      slotList[i-1].AddComponent(typeof(MenuSlotUnitCube));

      // Slot colliders start disabled; turnOn enables them for saved slots.
      slotList[i-1].AddComponent(typeof(BoxCollider));

      ((BoxCollider)slotList[i-1].GetComponent(typeof(BoxCollider))).enabled = false;
      ((BoxCollider)slotList[i-1].GetComponent(typeof(BoxCollider))).size = new Vector3(2.89f ,2.98f ,0.2f);
      
      cSpr = Resources.Load("Plain_Thumbnail_outline", typeof(Sprite)) as Sprite;
      
        
      ((SpriteRenderer)slotList[i-1].GetComponent(typeof(SpriteRenderer))).sprite = cSpr;

      ((SpriteRenderer)slotList[i-1].GetComponent(typeof(SpriteRenderer))).sortingLayerID = 2;
      ((SpriteRenderer)slotList[i-1].GetComponent(typeof(SpriteRenderer))).sortingOrder=1;
      // Children are added in the order shadow, loading image, delete button, so GenImg's loop
      // from child index 1 leaves the shadow alone. Elsewhere the children are told apart by their
      // sorting orders, -2, -1 and 3.
      slotList[i-1].transform.parent = GameObject.FindGameObjectWithTag("MenuSlots").transform;

      // Shadow Portions
      shadowList.Add(new GameObject());

      shadowList[i-1].name = "Plain_Thumbnail_Shadow";
      shadowList[i-1].AddComponent(typeof(SpriteRenderer));

      cSpr = Resources.Load("Plain_Thumbnail_Shadow", typeof(Sprite)) as Sprite;
      
        
      ((SpriteRenderer)shadowList[i-1].GetComponent(typeof(SpriteRenderer))).sprite = cSpr;
      ((SpriteRenderer)shadowList[i-1].GetComponent(typeof(SpriteRenderer))).color = new Color(0.404f,0.404f,0.404f,1.0f);

      ((SpriteRenderer)shadowList[i-1].GetComponent(typeof(SpriteRenderer))).sortingLayerID = 2;
      ((SpriteRenderer)shadowList[i-1].GetComponent(typeof(SpriteRenderer))).sortingOrder=-2;
      ((SpriteRenderer)shadowList[i-1].GetComponent(typeof(SpriteRenderer))).enabled = false;
      
      shadowList[i-1].transform.parent = slotList[i-1].transform;
       shadowList[i-1].transform.localPosition = new Vector3(0.2f,-0.2f,0);
        
        
        // Save and Close portions
      saveSprList.Add(new GameObject());

      saveSprList[i-1].name = "saveSpr";
      saveSprList[i-1].AddComponent(typeof(SpriteRenderer));
      
      ((SpriteRenderer)saveSprList[i-1].GetComponent(typeof(SpriteRenderer))).sprite = loadingSprite;
      
      ((SpriteRenderer)saveSprList[i-1].GetComponent(typeof(SpriteRenderer))).sortingLayerID = 2;
      ((SpriteRenderer)saveSprList[i-1].GetComponent(typeof(SpriteRenderer))).sortingOrder=-1;
      ((SpriteRenderer)saveSprList[i-1].GetComponent(typeof(SpriteRenderer))).enabled = false;
      ((SpriteRenderer)saveSprList[i-1].GetComponent(typeof(SpriteRenderer))).renderer.material = mat;
      
      saveSprList[i-1].transform.parent = slotList[i-1].transform;
       saveSprList[i-1].transform.localPosition = new Vector3(0.03f,0.01f,0);
        
      closeList.Add(new GameObject());


      closeList[i-1].name = "sCircled_X";
      closeList[i-1].AddComponent(typeof(SpriteRenderer));
      closeList[i-1].AddComponent(typeof(DeleteSlot));
      closeList[i-1].AddComponent(typeof(BoxCollider));

      ((BoxCollider)closeList[i-1].GetComponent(typeof(BoxCollider))).enabled = false;
      ((BoxCollider)closeList[i-1].GetComponent(typeof(BoxCollider))).size = new Vector3(1.8f ,1.8f ,0.2f);
      ((BoxCollider)closeList[i-1].GetComponent(typeof(BoxCollider))).center = new Vector3(0,0,-0.2f);

      cSpr = Resources.Load("Circled_X", typeof(Sprite)) as Sprite;

      ((SpriteRenderer)closeList[i-1].GetComponent(typeof(SpriteRenderer))).sprite = cSpr;

      ((SpriteRenderer)closeList[i-1].GetComponent(typeof(SpriteRenderer))).sortingLayerID = 2;
      ((SpriteRenderer)closeList[i-1].GetComponent(typeof(SpriteRenderer))).sortingOrder=3;
      ((SpriteRenderer)closeList[i-1].GetComponent(typeof(SpriteRenderer))).enabled = false;
      // The delete button sits at the slot's upper right, at half scale and slightly forward in z.
      closeList[i-1].transform.parent = slotList[i-1].transform;
      closeList[i-1].transform.localPosition = new Vector3(1.3f ,1.3f ,-0.01f);
      closeList[i-1].transform.localScale = new Vector3(0.5f, 0.5f, 1);
        
        
      // i never exceeds six here, so every loading image and delete button starts inactive; GenImg
      // activates them for saved slots numbered above 7.
      if(i<8){
        saveSprList[i-1].SetActive(false);
        closeList[i-1].SetActive(false);
      }

    }
    // highInd becomes the number of slots created, 4 for 4 entries; ScalePageUI then resets it to
    // lowInd + noOfSlots - 1.
    highInd = slotList.Count;
	}

}
