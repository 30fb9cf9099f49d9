/*
 * Saves the current block build when this on-screen button is clicked. It hides the controls,
 * turns the build to face front and zooms out until every block fits. It then grabs the middle
 * third of the screen as a slot thumbnail file, serialises the blocks to JSON and uploads the
 * scene and a small image to a server. The work runs as a chain of coroutines: stopper, saveIm,
 * waitSavingImgData, savingImgData, printCubes, then waitSnap and moveSnap. The grabber flag hands
 * control between them, and tex carries the captured image from savingImgData to printCubes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.UI;

[System.Serializable]
public class SaveGameToSlot : MonoBehaviour
{
	/// <summary>
	/// Hand-off flag. saveIm and waitSavingImgData set it; printCubes and moveSnap clear it;
	/// waitSavingImgData and waitSnap wait each frame until it is false.
	/// </summary>
	private bool grabber;
	/// <summary>
	/// While true, loadAnim keeps the loading spinner enabled; savingImgData holds it for the
	/// capture.
	/// </summary>
	private bool rotator;
	/// <summary>
	/// GUITexture that shows the captured thumbnail; moveSnap flies it toward the menu button.
	/// </summary>
	private GameObject snapshot;
	private GameObject blockParent;
	/// <summary>
	/// Menu button position recorded in saveIm, used as moveSnap's destination.
	/// </summary>
	private Vector3 tarPos;
	/// <summary>
	/// Lerp rate for moveSnap: each frame covers speed*Time.deltaTime of the remaining distance, so
	/// the approach slows as it nears the target.
	/// </summary>
	private float speed = 2f;
	private SaveAndLoadBuild saveTo;
	private TextureDB texs;
	private GlobalVariables global;
	private PlaybackMode playback;
	private int ModNo = 1;
	/// <summary>
	/// Thumbnail one third of the screen size on each axis; replaced in savingImgData and cropped
	/// again by printCubes for the upload.
	/// </summary>
	private Texture2D tex;
	private Camera bgCam;
	/// <summary>
	/// Shown once the slot file is written, hidden when waitSnap starts.
	/// </summary>
	public GameObject saveCom;
	public Text uName;
	/// <summary>
	/// Optional; hidden at the start of saveIm and shown again at the end of printCubes, with a
	/// null check both times.
	/// </summary>
	public GameObject uiLayer;
	public GameObject uiCam;

	public virtual void Start ()
	{
		// The objects found here are used later without null checks, so the scene must contain
		// each tag and name.
		blockParent = GameObject.FindGameObjectWithTag("Build");
		snapshot = GameObject.FindGameObjectWithTag("test");
		saveTo = (SaveAndLoadBuild)(GameObject.Find("GlobalVariables").GetComponent(typeof(SaveAndLoadBuild)));
		texs = (TextureDB)GameObject.FindGameObjectWithTag("allTextures").GetComponent("TextureDB");
		global = (GlobalVariables)(GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables)));
		playback = (PlaybackMode)(GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode)));
		// Placeholder at thumbnail size; saveIm destroys it and savingImgData allocates a fresh
		// one at capture time.
		tex = new Texture2D(Screen.width / 3, Screen.height / 3);
		bgCam = (Camera)GameObject.Find("Background Camera").GetComponent(typeof(Camera));
		// Any stored name other than the literal "Anon" is shown at once; otherwise the label
		// keeps its text until printCubes fetches a name.
		if(PlayerPrefs.GetString("PlayerName") != "Anon")
			uName.text =  PlayerPrefs.GetString("PlayerName");
	}

	public virtual void Update ()
	{
		// Starts a save only on a left click inside this GUITexture, when no window, side panel,
		// playback or tutorial blocks it and the scene has finished loading.
		if(Input.GetMouseButtonDown(0)
			&& GetComponent<GUITexture>().HitTest(Input.mousePosition)
			&& !global.noSave
			&& !global.noSaveWindow
			&& !global.sideTouched
			&& !playback.playbackOn
			&& !global.tutorialOn
			&& global.isSceneLoaded
			)
        {
            // Cleared at the end of waitSnap, so the flag spans the whole save.
            texs.isNoExitSave = true;
            ((LoadGUITexture)GetComponent(typeof(LoadGUITexture))).SetTextureOn();
			StartCoroutine(stopper());			
		
		}
	}

	/// <summary>
	/// Raises every window and side-touch blocker, so further clicks fail the Update check, then
	/// starts saveIm after 0.2 s.
	/// </summary>
	public virtual IEnumerator stopper ()
	{
		global.noMenuWindow = true;
		global.noSaveWindow = true;
		global.noHelpWindow = true;
		global.noUnlockWindow = true;
		global.noWindow = true;
		global.sideTouched = true;
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(saveIm());
	}

	/// <summary>
	/// Runs after the slot file is written. It resolves the server link and player name, builds the
	/// scene JSON and a 256x256 image, and uploads both. It then reopens the UI and clears grabber
	/// so waitSavingImgData can continue. A failed network step skips only the work that depends on
	/// it, so the coroutine always reaches its end.
	/// </summary>
	public virtual IEnumerator printCubes ()
	{
		// Zeroes the y component of the build's local rotation quaternion, then waits 0.2 s before
		// collecting cubes.
		Quaternion z = blockParent.transform.localRotation;
		z.y = 0;
		blockParent.transform.localRotation = z;
		yield return new WaitForSeconds(0.2f);
		GameObject[] cubes = GameObject.FindGameObjectsWithTag("Cube");

		// Adding a random value as a query parameter makes each request URL different.
		float pval = UnityEngine.Random.value;
		WWW webQuery = new WWW("https://links.example/appLinksToConnectTo?p="+pval.ToString());
	
		   // Polls once per frame for up to 5 seconds; a timeout is handled like an error.
		   float tempTime = 0;
		    while (!webQuery.isDone && webQuery.error == null && tempTime < 5.0f)
		    {
		        tempTime += Time.deltaTime;
		        yield return null;
		    }
		   
		    if (webQuery.error != null || tempTime >= 5.0f)
		    {
		        Debug.Log(webQuery.error);
		      	webQuery.Dispose();
				
		    }
			else
			{
				 // The reply is lines of comma-separated pairs. The second field of the first line
				 // whose first field matches a fixed name is stored as LinkToConnect. If nothing
				 // matches, the previously stored link stays.
				 string[] connectionLinks = webQuery.text.Split(new System.Char[]{'\n'});
					for(int i=0; i < connectionLinks.Length; i++)
						{
							string[] temp = connectionLinks[i].Split(new System.Char[]{','});
							if(temp[0] == "Blox 3D Junior")
								{
									PlayerPrefs.SetString("LinkToConnect",temp[1]);
									break;
								}
						}
			}
		
		// The name is fetched once: isNameGen is set after a successful reply, and later saves
		// reuse the stored name. The literal "NULL" in LinkToConnect means no server and yields
		// "Anon".
		if(!PlayerPrefsX.GetBool("isNameGen")){
			if(PlayerPrefs.GetString("LinkToConnect") == "NULL")
				   PlayerPrefs.SetString("PlayerName", "Anon");
			else
			{
				WWW nameQuery = new WWW(PlayerPrefs.GetString("LinkToConnect") + "/BloxPhp/checkAddress.php?pkgType=1");    
			     yield return nameQuery;
			     if (nameQuery.error != null)
			         PlayerPrefs.SetString("PlayerName", "Anon");
			     else
			     {
			             PlayerPrefs.SetString("PlayerName", nameQuery.text);
						 uName.text = nameQuery.text;
			             PlayerPrefsX.SetBool("isNameGen",true);
			     }
			}
		}
		PlayerPrefs.Save();

		Hashtable sceneHeader = new Hashtable();
		sceneHeader["User Name"] = PlayerPrefs.GetString("PlayerName");
		sceneHeader["Package Name"] = PlayerPrefs.GetString("PackageName");
		sceneHeader["Version"] = PlayerPrefs.GetString("Version");
		sceneHeader["Platform"] = PlayerPrefs.GetString("Platform");
		// Width equal to height counts as Landscape.
		if(Screen.width >= Screen.height)
			sceneHeader["Orientation"] = "Landscape";
		else
			sceneHeader["Orientation"] = "Portrait";
		sceneHeader["Light Height"] = GameObject.FindGameObjectWithTag("Light").transform.position.y;
		sceneHeader["Max Camera Zoom"] = ((GlobalVariables)(GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables)))).maxCamSize;
		sceneHeader["Camera Zoom"] = ((Camera)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Camera))).orthographicSize;

		Hashtable sceneBlockDetails = new Hashtable();
		int blockCount = 0;
		Vector2[] uvs2 = null;
		// Each cube becomes one entry keyed by its 1-based index in the tag search. The entry
		// holds name, local x y z, colour and three sticker codes. Numbers use invariant culture,
		// so the decimal separator is always a dot.
		for(int i = 0; i < cubes.Length; i++)
		{
			blockCount += 1;
			// Indices up to 20 are read, so each cube mesh needs at least 21 uv2 entries.
			uvs2 = ((MeshFilter)cubes[i].GetComponent(typeof(MeshFilter))).mesh.uv2;
			Vector3 stickerVec = Vector3.zero;
			// Each code is the cell of a 4x4 grid, numbered 1 to 16 row by row from the top,
			// holding one uv2 point; a second point adds 0.01 times its cell. Example: u=0.3,
			// v=0.9 gives 4*(4-4)+2 = 2; a second cell of 5 makes x = 2.05.
			stickerVec.x = 4*(4 - Mathf.Ceil(uvs2[4].y / 0.25f)) + Mathf.Ceil(uvs2[4].x / 0.25f);
			stickerVec.x += 0.01f*(4*(4 - Mathf.Ceil(uvs2[12].y / 0.25f)) + Mathf.Ceil(uvs2[12].x / 0.25f));
			stickerVec.y = 4*(4 - Mathf.Ceil(uvs2[16].y / 0.25f)) + Mathf.Ceil(uvs2[16].x / 0.25f);
			stickerVec.y += 0.01f*(4*(4 - Mathf.Ceil(uvs2[20].y / 0.25f)) + Mathf.Ceil(uvs2[20].x / 0.25f));
			stickerVec.z = 4*(4 - Mathf.Ceil(uvs2[6].y / 0.25f)) + Mathf.Ceil(uvs2[6].x / 0.25f);
			stickerVec.z += 0.01f*(4*(4 - Mathf.Ceil(uvs2[0].y / 0.25f)) + Mathf.Ceil(uvs2[0].x / 0.25f));
			sceneBlockDetails[blockCount] = cubes[i].name + " " +cubes[i].transform.localPosition.x.ToString(CultureInfo.InvariantCulture)+" "+cubes[i].transform.localPosition.y.ToString(CultureInfo.InvariantCulture)+" "+cubes[i].transform.localPosition.z.ToString(CultureInfo.InvariantCulture)+" "+((ColorUVMap)cubes[i].GetComponent(typeof(ColorUVMap))).GetColor()+" "+stickerVec.x.ToString(CultureInfo.InvariantCulture) + " " + stickerVec.y.ToString(CultureInfo.InvariantCulture) + " " + stickerVec.z.ToString(CultureInfo.InvariantCulture);
		}
			
		// final step
		Hashtable sceneInfo = new Hashtable();
		sceneInfo["header"] = sceneHeader;
		sceneInfo["details"] = sceneBlockDetails;

		// screenshot
		// pick the smallest 1D edge length for the rectangle
		int sideToSquare = Mathf.Min(tex.width, tex.height);
		// calculate a centered origin
		int x = Mathf.FloorToInt(tex.width * 0.5f - sideToSquare * 0.5f);
		int y = Mathf.FloorToInt(tex.height * 0.5f - sideToSquare * 0.5f);
		   
		// now you know your x, y, width and height for the rectangle
		Color[] pix = tex.GetPixels(x, y, sideToSquare, sideToSquare);
		Texture2D destTex = new Texture2D(sideToSquare, sideToSquare);
		destTex.SetPixels(pix);
		destTex.Apply();
		// Resized in place to 256x256 and encoded at JPG quality 50, unlike the quality 100 slot
		// file.
		TextureScale.Bilinear(destTex, 256, 256);
		byte[] imgBytes = destTex.EncodeToJPG(50);
		
		string sceneString = MiniJSON.Json.Serialize(sceneInfo);
		byte[] sceneContent = System.Text.Encoding.UTF8.GetBytes(sceneString);
		
		// Uploads only when a server link is stored, not the "NULL" literal.
		if(PlayerPrefs.GetString("LinkToConnect") != "NULL")
		{
			WWW fileNameQuery = new WWW(PlayerPrefs.GetString("LinkToConnect") + "/BloxPhp/fileNameGen.php?pkgType=1");    
		    yield return fileNameQuery;
		    if (fileNameQuery.error == null)
		    {		
				// Proceeds only if the reply is exactly 8 characters long; it becomes the base
				// name of both uploaded files. The upload reply is not inspected.
				if(fileNameQuery.text.Length == 8)
				{
					string filename = fileNameQuery.text;
					WWWForm form = new WWWForm();       
					form.AddField("action", "level upload");  
					form.AddField("playerName", PlayerPrefs.GetString("PlayerName"));
					form.AddField("packageName", PlayerPrefs.GetString("PackageName"));
					form.AddField("pkgType", "1");
					form.AddBinaryData("file", sceneContent, filename+".json", "application/json");
					form.AddBinaryData("imgFile", imgBytes, filename+".jpg", "image/jpeg");
					WWW w = new WWW(PlayerPrefs.GetString("LinkToConnect")+"/BloxPhp/SceneUpload.php", form);  
		            yield return w;

				}
				
		    }
		}
		// Only the temporary crop is freed; tex stays assigned to the snapshot GUITexture.
		Object.Destroy(destTex);
		
		if(uiLayer != null)
			uiLayer.SetActive(true);
		// Releases waitSavingImgData, which then starts the snapshot animation.
		grabber = false;
		ModNo += 1;
	}

	/// <summary>
	/// Hides the colour, action and menu controls before the capture and records the menu button
	/// position for moveSnap. It also sets saveTo.isSaving and grabber before the capture chain
	/// begins.
	/// </summary>
	public virtual IEnumerator saveIm ()
	{
		// Frees the previous thumbnail; tex stays destroyed until savingImgData creates a new one.
		Object.DestroyObject(tex);
		
		if(uiLayer != null)
			uiLayer.SetActive(false);
		
		saveTo.isSaving = true;
		grabber = true;
		GameObject[] cB = GameObject.FindGameObjectsWithTag("ColorButton");
		for(int i = 0; i < cB.Length; i++)
			cB[i].GetComponent("GUITexture").guiTexture.enabled = false;
		GameObject cBG = GameObject.FindGameObjectWithTag("colourSwatchBG");
		cBG.GetComponent("GUITexture").guiTexture.enabled = false;
		GameObject cSel = GameObject.FindGameObjectWithTag("colourSelSwatch");
		cSel.GetComponent("GUITexture").guiTexture.enabled = false;
		GameObject sButton = GameObject.FindGameObjectWithTag("SaveButton");
		sButton.GetComponent("GUITexture").guiTexture.enabled = false;
		GameObject nButton = GameObject.FindGameObjectWithTag("NewButton");
		nButton.GetComponent("GUITexture").guiTexture.enabled = false;
		GameObject hButton = GameObject.FindGameObjectWithTag("HelpButton");
		hButton.GetComponent("GUITexture").guiTexture.enabled = false;
		GameObject centButton = GameObject.FindGameObjectWithTag("centerize");
		centButton.GetComponent("GUITexture").guiTexture.enabled = false;
		GameObject plButton = GameObject.FindGameObjectWithTag("PlaybackMode");
		plButton.GetComponent("GUITexture").guiTexture.enabled = false;
		GameObject mButton = GameObject.FindGameObjectWithTag("MenuButton");
		mButton.GetComponent("GUITexture").guiTexture.enabled = false;
		tarPos = mButton.transform.position;
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(waitSavingImgData());
	}

	/// <summary>
	/// Waits until printCubes clears grabber, pauses 0.1 s, then sets grabber again for moveSnap to
	/// clear.
	/// </summary>
	public virtual IEnumerator waitSavingImgData ()
	{
		StartCoroutine(savingImgData());
		while(grabber)
			yield return null;
		yield return new WaitForSeconds(0.1f);
		grabber = true;
		StartCoroutine(waitSnap());
	}

	/// <summary>
	/// Captures the thumbnail and writes it to a slot file. It turns the build to face front and
	/// zooms out until every block fits, then reads the middle third of the screen. Next it
	/// restores the zoom and controls, and finally hands over to printCubes.
	/// </summary>
	public virtual IEnumerator savingImgData ()
	{
		yield return new WaitForEndOfFrame();
		rotator = true;
		StartCoroutine(loadAnim());
		bool moveback = true;
		float temp = ((Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera))).orthographicSize;
		float storeRotation = blockParent.transform.rotation.y;
		float startTime = Time.time;
		// t reaches 1 after 0.1 s, when SmoothStep returns 0 and the loop ends. This edits the
		// quaternion's raw y component, not an angle.
		while(Mathf.Abs(blockParent.transform.rotation.y - 0f) > 0.01f)
		{
			float t = (Time.time - startTime) / 0.1f;

			Quaternion rotation = blockParent.transform.rotation;
			rotation.y = Mathf.SmoothStep(storeRotation,0f,t);
			blockParent.transform.rotation = rotation;
			yield return null;
		}
		
		// Sets y to exactly 0, because the loop stops within 0.01 of it.
		Quaternion cr = blockParent.transform.rotation;
		cr.y = 0;
		blockParent.transform.rotation = cr;
		
		// Both corners start at zero, so the box always contains the world origin.
		Vector3 maxxyz = Vector3.zero;
		Vector3 minxyz = Vector3.zero;
		GameObject[] cubes = GameObject.FindGameObjectsWithTag("Cube");
		for(int i = 0; i < cubes.Length; i++)
		{
			if(cubes[i].renderer.bounds.center.x + cubes[i].renderer.bounds.extents.x > maxxyz.x)
				maxxyz.x = cubes[i].renderer.bounds.center.x + cubes[i].renderer.bounds.extents.x;
			if(cubes[i].renderer.bounds.max.y > maxxyz.y)
				maxxyz.y = cubes[i].renderer.bounds.max.y;
			if(cubes[i].renderer.bounds.center.z - cubes[i].renderer.bounds.extents.z > maxxyz.z)
				maxxyz.z = cubes[i].renderer.bounds.center.z - cubes[i].renderer.bounds.extents.z;
			if(cubes[i].renderer.bounds.center.x - cubes[i].renderer.bounds.extents.x < minxyz.x)
				minxyz.x = cubes[i].renderer.bounds.center.x - cubes[i].renderer.bounds.extents.x;
			if(cubes[i].renderer.bounds.min.y < minxyz.y)	
				minxyz.y = cubes[i].renderer.bounds.min.y;
			if(cubes[i].renderer.bounds.center.z + cubes[i].renderer.bounds.extents.z < minxyz.z)
				minxyz.z = cubes[i].renderer.bounds.center.z + cubes[i].renderer.bounds.extents.z;
		}

		// Projects both corners and compares them to a centred square with side min(w/3, h/3). At
		// 1920x1080 this means x between 780 and 1140 and y between 360 and 720. Each pass adds 2
		// to orthographicSize, including the pass that finds a fit. The loop has no yield, so
		// every pass runs within one frame.
		while(moveback)
		{
			Vector3 maxpoint = Camera.main.WorldToScreenPoint(maxxyz);
			Vector3 minpoint = Camera.main.WorldToScreenPoint(minxyz);
			if(maxpoint.x < Screen.width * .5f + (Mathf.Min(Screen.width / 3, Screen.height / 3))*0.5f &&
				maxpoint.y < Screen.height * .5f + (Mathf.Min(Screen.width / 3, Screen.height / 3))*0.5f &&
				minpoint.x > Screen.width * .5f - (Mathf.Min(Screen.width / 3, Screen.height / 3))*0.5f &&
				minpoint.y > Screen.height * .5f - (Mathf.Min(Screen.width / 3, Screen.height / 3))*0.5f)
				moveback = false;
			((Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera))).orthographicSize = ((Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera))).orthographicSize + 2f;
		}
		bgCam.backgroundColor = new Color(0.30980393f, 0.6509804f, 1f, 1f);
		yield return new WaitForEndOfFrame();
		// Reads the middle third of the screen: at 1920x1080, a 640x360 rectangle starting at
		// (640, 360).
		tex = new Texture2D(Screen.width / 3, Screen.height / 3);
		tex.ReadPixels(new Rect(Screen.width  / 3, Screen.height / 3, Screen.width  / 3, Screen.height / 3), 0, 0);
		tex.Apply();
		((Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera))).orthographicSize = temp;
		bgCam.backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 1f);
		rotator = false;
		snapshot.GetComponent("GUITexture").guiTexture.texture = tex;
		GameObject sButton = GameObject.FindGameObjectWithTag("SaveButton");
		sButton.GetComponent("GUITexture").guiTexture.enabled = true;
		GameObject nButton = GameObject.FindGameObjectWithTag("NewButton");
		nButton.GetComponent("GUITexture").guiTexture.enabled = true;
		GameObject hButton = GameObject.FindGameObjectWithTag("HelpButton");
		hButton.GetComponent("GUITexture").guiTexture.enabled = true;
		GameObject centButton = GameObject.FindGameObjectWithTag("centerize");
		centButton.GetComponent("GUITexture").guiTexture.enabled = true;
		GameObject plButton = GameObject.FindGameObjectWithTag("PlaybackMode");
		plButton.GetComponent("GUITexture").guiTexture.enabled = true;
		GameObject mButton = GameObject.FindGameObjectWithTag("MenuButton");
		mButton.GetComponent("GUITexture").guiTexture.enabled = true;
		GameObject[] cB = GameObject.FindGameObjectsWithTag("ColorButton");
		for(int i = 0; i < cB.Length; i++)
			cB[i].GetComponent("GUITexture").guiTexture.enabled = true;
		GameObject cBG = GameObject.FindGameObjectWithTag("colourSwatchBG");
		cBG.GetComponent("GUITexture").guiTexture.enabled = true;
		GameObject cSel = GameObject.FindGameObjectWithTag("colourSelSwatch");
		cSel.GetComponent("GUITexture").guiTexture.enabled = true;
		
		// Same centred square crop as in printCubes, but encoded at JPG quality 100 for the local
		// slot file.
		int sideToSquare = Mathf.Min(tex.width, tex.height);
		// calculate a centered origin
		int x = Mathf.FloorToInt(tex.width * 0.5f - sideToSquare * 0.5f);
		int y = Mathf.FloorToInt(tex.height * 0.5f - sideToSquare * 0.5f);
		   
		// now you know your x, y, width and height for the rectangle
		Color[] pix = tex.GetPixels(x, y, sideToSquare, sideToSquare);
		Texture2D destTex = new Texture2D(sideToSquare, sideToSquare);
		destTex.SetPixels(pix);
		destTex.Apply();
		byte[] bytes = destTex.EncodeToJPG(100);
		Object.Destroy(destTex);
		// Slots 7 and below count as new saves. The code reuses the first slot from 8 to UsedSlots
		// that is not marked saved. If none is free, it appends while UsedSlots is below MaxSlots,
		// or otherwise overwrites a wrapped slot. Texture indices are the slot number minus 8.
		if(PlayerPrefs.GetInt("Current Slot") <= 7)
		{
			bool isFilled = true;
			string slotSaved = null;
			int emSl = default(int);
			for(int i = 8; i <= PlayerPrefs.GetInt("UsedSlots"); i++)
			{
				slotSaved = i.ToString()+"SlotSaved";
				if(!PlayerPrefsX.GetBool(slotSaved))
				{
					isFilled = false;
					emSl = i;
					break;
				}
			}

			if(isFilled)
			{
				if(PlayerPrefs.GetInt("UsedSlots") != PlayerPrefs.GetInt("MaxSlots"))
				{
					File.WriteAllBytes(Application.persistentDataPath+"/saveSlot"+(PlayerPrefs.GetInt("UsedSlots")+1)+".jpg", bytes);	
					texs.SetNewElement(bytes, PlayerPrefs.GetInt("UsedSlots")+1 - 8);	//start from 8
				}
				else
				{
					// Wraps OverShoot into 1..MaxSlots. Example: MaxSlots 20 and OverShoot 0 give
					// 20 % 20 = 0, which becomes 20, so saveSlot20.jpg and texture index 12.
					int overshoot = (PlayerPrefs.GetInt("MaxSlots")+PlayerPrefs.GetInt("OverShoot"))%PlayerPrefs.GetInt("MaxSlots");
					if(overshoot == 0)
						overshoot = PlayerPrefs.GetInt("MaxSlots");
					File.WriteAllBytes(Application.persistentDataPath+"/saveSlot"+overshoot+".jpg", bytes);
					texs.OverwriteElement(bytes, overshoot - 8);
				}
			}
			else
			{
				File.WriteAllBytes(Application.persistentDataPath+"/saveSlot"+emSl+".jpg", bytes);
				texs.OverwriteElement(bytes, emSl - 8);
			}
		}
		else
		{
			// Slot 8 or above overwrites that slot's file and texture entry.
			File.WriteAllBytes(Application.persistentDataPath+"/saveSlot"+PlayerPrefs.GetInt("Current Slot")+".jpg", bytes);
			texs.OverwriteElement(bytes, PlayerPrefs.GetInt("Current Slot") - 8);
		}

		// printCubes then runs while waitSavingImgData waits on grabber.
		saveCom.SetActive(true);
		StartCoroutine(printCubes());
	}

	/// <summary>
	/// Resets the spinner angle and keeps it enabled until rotator goes false.
	/// </summary>
	public virtual IEnumerator loadAnim ()
	{
		((RotatableGuiItem)(GameObject.FindGameObjectWithTag("LoadingIcon").GetComponent(typeof(RotatableGuiItem)))).angle = 0;
		((RotatableGuiItem)(GameObject.FindGameObjectWithTag("LoadingIcon").GetComponent(typeof(RotatableGuiItem)))).enabled = true;
		while(rotator)
			yield return null;
		((RotatableGuiItem)(GameObject.FindGameObjectWithTag("LoadingIcon").GetComponent(typeof(RotatableGuiItem)))).enabled = false;
	}

	/// <summary>
	/// Hides saveCom and waits for moveSnap to clear grabber. It then asks SaveAndLoadBuild to save
	/// the slot and ends the save by clearing isNoExitSave.
	/// </summary>
	public virtual IEnumerator waitSnap ()
	{
		saveCom.SetActive(false);
		StartCoroutine(moveSnap());
		while(grabber)
			yield return null;
        saveTo.saveToSlot();
        ((LoadGUITexture)GetComponent(typeof(LoadGUITexture))).SetTextureOff();
        texs.isNoExitSave = false;
	}

	/// <summary>
	/// Flies the snapshot to the menu button while shrinking it, then hides it and pulses the menu
	/// button. It clears grabber at the end.
	/// </summary>
	public virtual IEnumerator moveSnap ()
	{
		snapshot.GetComponent("GUITexture").guiTexture.enabled = true;
		float off = 1.0f;
		float totDist = Vector3.Distance(tarPos, snapshot.transform.position);
		Vector3 resc = new Vector3(1f, 1f, 1f);
		while(Vector3.Distance(tarPos, snapshot.transform.position) > 0.05f)
		{
			snapshot.transform.position = Vector3.Lerp(snapshot.transform.position, tarPos, speed*Time.deltaTime);
			snapshot.transform.localScale = resc;
			// Scale is the fraction of distance still left, so the snapshot shrinks toward zero.
			// Halfway there it has scale 0.5; the value is applied on the next frame.
			off = Vector3.Distance(tarPos, snapshot.transform.position)/totDist;
			resc.x = off;
			resc.y = off;
			yield return null;
		}
		// Resets the snapshot to the screen centre at full scale, ready for the next save.
		snapshot.transform.position = new Vector3(0.5f, 0.5f, 0);
		snapshot.transform.localScale = new Vector3(1f, 1f, 1f);
		snapshot.GetComponent("GUITexture").guiTexture.enabled = false;
		
		GameObject mButton = GameObject.FindGameObjectWithTag("MenuButton");
		Vector3 st = mButton.transform.localScale;
		Vector3 ft = mButton.transform.localScale;
		ft.x = ft.x + 0.05f;
		ft.y = ft.y + 0.05f;
		
		// Flag is raised during the menu button pulse and lowered after it.
		global.gameObject.GetComponent<ManagePlatform>().chkForSaveAni = true;
		// Grows the button by 0.05 until within 0.01 of that size, then shrinks it back toward the
		// stored scale and snaps to it.
		while((ft.x - mButton.transform.localScale.x) > 0.01f)
		{
			mButton.transform.localScale = Vector3.Lerp(mButton.transform.localScale, ft, 5f*Time.deltaTime);
			yield return null;
		}
		
		while((mButton.transform.localScale.x - st.x) > 0.01f)
		{
			
			mButton.transform.localScale = Vector3.Lerp(mButton.transform.localScale, st, 5f*Time.deltaTime);
			yield return null;
		}
		global.gameObject.GetComponent<ManagePlatform>().chkForSaveAni = false;
		mButton.transform.localScale = st;
		
		
		grabber = false;
	}
}
