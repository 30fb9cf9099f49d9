/*
 * Saves and restores a block build and its view settings in PlayerPrefs, under keys prefixed with
 * a slot number. Saving reads every "Cube" object's local position, color and sticker UVs and
 * writes them as parallel arrays, plus camera size, max camera size and light height. Loading
 * rebuilds the cubes under the "Build" object and reapplies those settings. The save entry points
 * pick a target slot, point currentSlot at it while SaveGame runs, then put currentSlot back. On
 * start, a per-slot tutorial counter decides whether to run the tutorial first; once the tutorial
 * is finished, the slot's build is loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class SaveAndLoadBuild : MonoBehaviour
{
	/// <summary>
	/// Parallel per-cube lists: index i in each list describes the same cube. They are cleared and
	/// refilled on every save.
	/// </summary>
	private List<Vector3> posList = new List<Vector3>();
	private List<string> colorList = new List<string>();
	private List<Vector3> stickerList = new List<Vector3>();
	/// <summary>
	/// Slot number used as the prefix of every PlayerPrefs key. The save methods change it only for
	/// the length of a save, and the autosave uses -1.
	/// </summary>
	private int currentSlot;
	private int maxSlot = 3;
	/// <summary>
	/// Starts at -1 so the child-count check in Update cannot match until a save or load sets it.
	/// </summary>
	private int cubeCount;
	private Vector3 rotation;
	public GameObject cube;
	private GameObject build;
	private ApplyScreenTexture applyTex;
	private GameObject global;
	/// <summary>
	/// Empty slot found by saveToSlot, which makes saveToSlotOverwrite write there. Zero means none
	/// was found. It is cleared after each overwrite.
	/// </summary>
	private int emSl;
	public bool isSaving = false;
	/// <summary>
	/// Slot number of the most recent manual save.
	/// </summary>
	public int saveCounter = 0;
	public menuSelector snap;
	private TextureDB texs;
	public Text cCount;
	public virtual void Awake()
	{
		cubeCount = -1;
		build = GameObject.FindGameObjectWithTag("Build");
		applyTex = (ApplyScreenTexture)(GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(ApplyScreenTexture)));
		global = GameObject.Find("GlobalVariables");
		currentSlot = PlayerPrefs.GetInt("Current Slot");
		snap = (menuSelector)(GameObject.FindGameObjectWithTag("MenuButton").GetComponent(typeof(menuSelector)));
		texs = (TextureDB)(GameObject.FindGameObjectWithTag("allTextures").GetComponent("TextureDB"));
		string s = currentSlot + "TutorialDone";
		// Copies this slot's stored tutorial-done flag into GlobalVariables, which runLvl waits
		// on.
		if (!PlayerPrefsX.GetBool(s))
		{
			((GlobalVariables)(GetComponent(typeof(GlobalVariables)))).finishedTutorial = false;
		}
		else
		{
			((GlobalVariables)(GetComponent(typeof(GlobalVariables)))).finishedTutorial = true;
		}
		CheckIfFirstRun();
		StartCoroutine_Auto(runLvl());
	}
	public virtual void Update()
	{
		// Once the build holds exactly as many children as were last saved or loaded, isNoExit on
		// the texture database is cleared.
		if (GameObject.FindGameObjectWithTag("Build").transform.childCount == cubeCount)
		{
			texs.isNoExit = false;
		}
		cCount.text = "CUBES: " + GameObject.FindGameObjectWithTag("Build").transform.childCount;
	}
	/// <summary>
	/// Waits a frame at a time until the tutorial is finished, then removes all cubes and loads the
	/// slot stored in "Current Slot".
	/// </summary>
	public virtual IEnumerator runLvl()
	{
		while (!((GlobalVariables)(GetComponent(typeof(GlobalVariables)))).finishedTutorial) yield return null;
		{
			GameObject[] cubes = GameObject.FindGameObjectsWithTag("Cube");
			if (cubes != null)
			{
				foreach (GameObject cube in cubes)
				{
					Destroy(cube);
				}
			}
			StartCoroutine_Auto(LoadGame(0));
		}
	}
	public virtual int GetCurrentSlot()
	{
		return currentSlot;
	}
	/// <summary>
	/// Stores the chosen slot as the current one, destroys the existing cubes, then loads that
	/// slot.
	/// </summary>
	public virtual void LoadSlot(int pSlot)
	{
		currentSlot = pSlot;
		PlayerPrefs.SetInt("Current Slot", currentSlot);
		GameObject[] cubes = GameObject.FindGameObjectsWithTag("Cube");
		foreach (GameObject cube in cubes)
		{
			Destroy(cube);
		}
		StartCoroutine_Auto(LoadGame(0));
	}
	public virtual void SaveCubePositions()
	{
		Vector2[] uvs = null;
		posList.Clear();
		colorList.Clear();
		stickerList.Clear();
		GameObject[] cubes = GameObject.FindGameObjectsWithTag("Cube");
		int i = 0;
		foreach (GameObject cube in cubes)
		{
			posList.Add(cube.transform.localPosition);
			colorList.Add(((ColorUVMap)(cube.GetComponent(typeof(ColorUVMap)))).GetColor());
			// The secondary UV channel holds the sticker layout. Six of its vertices (4, 12, 16,
			// 20, 6 and 0) are read, each giving one sticker cell.
			uvs = ((MeshFilter)(cube.GetComponent(typeof(MeshFilter)))).mesh.uv2;
			Vector3 temp = Vector3.zero;
			// Maps a UV point to a cell in a 4x4 grid numbered 1–16 row by row from the top. For
			// example, u=0.3, v=0.9 gives 4*(4-4)+2 = 2, and u=1, v=0.25 gives 4*3+4 = 16. Each
			// axis packs two cells: the first is the whole part and the second is added as
			// hundredths, so cells 7 and 12 store 7.12.
			temp.x = 4 * (4 - Mathf.Ceil(uvs[4].y / .25f)) + Mathf.Ceil(uvs[4].x / .25f);
			temp.x = temp.x + .01f * (4 * (4 - Mathf.Ceil(uvs[12].y / .25f)) + Mathf.Ceil(uvs[12].x / .25f));
			temp.y = 4 * (4 - Mathf.Ceil(uvs[16].y / .25f)) + Mathf.Ceil(uvs[16].x / .25f);
			temp.y = temp.y + .01f * (4 * (4 - Mathf.Ceil(uvs[20].y / .25f)) + Mathf.Ceil(uvs[20].x / .25f));
			temp.z = 4 * (4 - Mathf.Ceil(uvs[6].y / .25f)) + Mathf.Ceil(uvs[6].x / .25f);
			temp.z = temp.z + .01f * (4 * (4 - Mathf.Ceil(uvs[0].y / .25f)) + Mathf.Ceil(uvs[0].x / .25f));
			stickerList.Add(temp);
			i++;
		}
		cubeCount = i;
		print("Saving... Current slot : " + currentSlot);
		string colorsKey = currentSlot + " Colors";
		string posKey = currentSlot + " Positions";
		string stickerKey = currentSlot + " Stickers";
		string cubeCountKey = currentSlot + " Cube Count";
		string[] colorArray = colorList.ToArray();
		Vector3[] posArray = posList.ToArray();
		Vector3[] stickerArray = stickerList.ToArray();
		PlayerPrefs.SetInt("Current Slot", currentSlot);
		// The arrays are written only when cubes exist, but the count is always written. An empty
		// build therefore leaves older arrays in place under its count of 0.
		if (cubeCount > 0)
		{
			PlayerPrefsX.SetVector3Array(posKey, posArray);
			PlayerPrefsX.SetStringArray(colorsKey, colorArray);
			PlayerPrefsX.SetVector3Array(stickerKey, stickerArray);
		}
		PlayerPrefs.SetInt(cubeCountKey, cubeCount);
	}
	public virtual void LoadCubePositions()
	{
		build.transform.rotation = Quaternion.identity;
		// Slot 0 is read as slot 1.
		if (currentSlot == 0)
		{
			currentSlot = 1;
		}
		print("Loading... Current slot : " + currentSlot);
		string colorsKey = currentSlot + " Colors";
		string posKey = currentSlot + " Positions";
		string cubeCountKey = currentSlot + " Cube Count";
		string stickerKey = currentSlot + " Stickers";
		Vector3[] posArray = PlayerPrefsX.GetVector3Array(posKey);
		string[] colorArray = PlayerPrefsX.GetStringArray(colorsKey);
		Vector3[] stickerArray = PlayerPrefsX.GetVector3Array(stickerKey);
		cubeCount = PlayerPrefs.GetInt(cubeCountKey);
		((RotateBuild)(global.GetComponent(typeof(RotateBuild)))).SetYRotation(0);
		// A slot with no cubes gets a fresh start: the current color is reset to Red, only the
		// "6_Red" button is highlighted, and one default cube is spawned at the prefab's own
		// position.
		if (cubeCount == 0)
		{
			((GlobalVariables)(global.GetComponent(typeof(GlobalVariables)))).SetCurrentColor("Red");
			GameObject[] buttons = GameObject.FindGameObjectsWithTag("ColorButton");
			foreach (GameObject button in buttons)
			{
				if (button.name == "6_Red")
				{
					((ChangeColor)(button.GetComponent(typeof(ChangeColor)))).ResetAllTextures();
					((ChangeColor)(button.GetComponent(typeof(ChangeColor)))).SetTextureOn();
				}
			}
			var newCube = (GameObject)Instantiate(cube, cube.transform.position, cube.transform.rotation);
			newCube.name = "Cube";
			newCube.transform.parent = build.transform;
		}
		for (int i = 0; i < cubeCount; i++)
		{
			var newCube = (GameObject)Instantiate(cube, cube.transform.position, cube.transform.rotation);
			newCube.name = "Cube";
			newCube.transform.parent = build.transform;
			newCube.transform.localPosition = posArray[i];
			// Saved "Purple" is applied as "Magenta".
			if (colorArray[i] == "Purple")
			{
				((ColorUVMap)(newCube.GetComponent(typeof(ColorUVMap)))).SetColor("Magenta");
			}
			else
			{
				((ColorUVMap)(newCube.GetComponent(typeof(ColorUVMap)))).SetColor(colorArray[i]);
			}
			// Sticker data is optional. An empty array leaves each cube with the prefab's
			// stickers.
			if (stickerArray.Length > 0)
			{
				Vector3 temp = stickerArray[i];
				int[] integers = new int[6];
				// Splits each packed axis back into two cells. For example, z = 7.12 becomes 712,
				// which gives cell 7 for face 0 and cell 12 for face 1. Faces 2–3 come from y and
				// faces 4–5 from x.
				integers[0] = Mathf.RoundToInt(temp.z * 100);
				integers[1] = integers[0] % 100;
				integers[0] = integers[0] / 100;
				integers[2] = Mathf.RoundToInt(temp.y * 100);
				integers[3] = integers[2] % 100;
				integers[2] = integers[2] / 100;
				integers[4] = Mathf.RoundToInt(temp.x * 100);
				integers[5] = integers[4] % 100;
				integers[4] = integers[4] / 100;
				for (int j = 0; j < 6; j++)
				{
					string variableName = "s" + integers[j];
					// Cell 16 leaves the face's UVs unchanged. Any other cell n is applied as
					// sticker "s" + n.
					if (integers[j] != 16)
					{
						((ColorUVMap)(newCube.GetComponent(typeof(ColorUVMap)))).ResetStickerUV(variableName, j);
					}
				}
			}
		}
	}
	public virtual void SaveCameraZoom()
	{
		string key = currentSlot + " Camera Size";
		var camSize = ((Camera)(GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Camera)))).orthographicSize;
		PlayerPrefs.SetFloat(key, camSize);
	}
	public virtual void SaveMaxCameraZoom()
	{
		string key = currentSlot + " Max Camera Size";
		var maxCamSize = ((GlobalVariables)(global.GetComponent(typeof(GlobalVariables)))).maxCamSize;
		PlayerPrefs.SetFloat(key, maxCamSize);
	}
	public virtual void SaveLightHeight()
	{
		var lightHeight = GameObject.FindGameObjectWithTag("Light").transform.position.y;
		string key = currentSlot + " Light Height";
		PlayerPrefs.SetFloat(key, lightHeight);
	}
	public virtual void LoadLightHeight()
	{
		GameObject light = GameObject.FindGameObjectWithTag("Light");
		// The light is always set to height 25. The saved "Light Height" value is not read.
		int lHeight = 25;
		Vector3 temp = light.transform.position;
		temp.y = lHeight;
		light.transform.position = temp;
	}
	public virtual void LoadCameraZoom()
	{
		string key = currentSlot + " Camera Size";
		float camSize = PlayerPrefs.GetFloat(key);
		// A stored size below 2, including 0 when no key exists, falls back to 4.
		if (camSize < 2)
		{
			camSize = 4;
		}
		((Camera)(GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Camera)))).orthographicSize = camSize;
	}
	public virtual void LoadMaxCameraZoom()
	{
		string key = currentSlot + " Max Camera Size";
		float maxCamSize = PlayerPrefs.GetFloat(key);
		// Max camera size is raised to at least 20, then pushed into GlobalVariables.
		if (maxCamSize < 20)
		{
			maxCamSize = 20;
		}
		((GlobalVariables)(global.GetComponent(typeof(GlobalVariables)))).maxCamSize = maxCamSize;
		((GlobalVariables)(global.GetComponent(typeof(GlobalVariables)))).SetMaxCamSize();
	}
	public virtual void CheckIfFirstRun()
	{
		// Runs once from Awake. The TutorialNo counter is checked only while TutorialDone is
		// false. At 0 it becomes 1 and the tutorial runs. At 1 the tutorial runs and the counter
		// goes to 2, then straight to 3. At 3 the slot is marked done.
		currentSlot = PlayerPrefs.GetInt("Current Slot");
		string tutorialKey = currentSlot + "TutorialDone";
		string NoKey = currentSlot + "TutorialNo";
		int tutorialNo = PlayerPrefs.GetInt(NoKey);
		if (!PlayerPrefsX.GetBool(tutorialKey))
		{
			if (tutorialNo == 3)
			{
				PlayerPrefsX.SetBool(tutorialKey, true);
				((GlobalVariables)(GetComponent(typeof(GlobalVariables)))).finishedTutorial = true;
			}
			if (tutorialNo < 3)
			{
				tutorialNo++;
				PlayerPrefs.SetInt(NoKey, tutorialNo);
				// The tutorial always loads slot 1.
				StartCoroutine_Auto(LoadGame(1));
				((Tutorial)(GetComponent(typeof(Tutorial)))).StartTutorial();
			}
			if (tutorialNo == 2)
			{
				tutorialNo++;
				PlayerPrefs.SetInt(NoKey, tutorialNo);
			}
		}
	}
	/// <summary>
	/// Any nonzero level loads slot 1, while level 0 loads the slot stored in "Current Slot". The
	/// settings are loaded before the cubes. Only level 0 waits one second and then flags the scene
	/// as loaded.
	/// </summary>
	public virtual IEnumerator LoadGame(int lvl)
	{
		if (lvl != 0)
		{
			currentSlot = 1;
		}
		else
		{
			currentSlot = PlayerPrefs.GetInt("Current Slot");
		}
		LoadCameraZoom();
		LoadMaxCameraZoom();
		LoadLightHeight();
		LoadCubePositions();
		if (lvl == 0)
		{
			yield return new WaitForSeconds(1);
			((GlobalVariables)(global.GetComponent(typeof(GlobalVariables)))).isSceneLoaded = true;
		}
	}
	public virtual IEnumerator SaveGame()
	{
		// All writes happen before the coroutine's first yield. Since Unity runs a started
		// coroutine up to that point at once, callers may restore currentSlot right after
		// StartCoroutine_Auto returns.
		SaveCubePositions();
		SaveCameraZoom();
		SaveMaxCameraZoom();
		SaveLightHeight();
		PlayerPrefs.Save();
		yield return null;
	}
	public virtual void OnApplicationQuit()
	{
	}
	public virtual void saveToSlotNew()
	{
		// The next new slot number is one past the previous UsedSlots.
		PlayerPrefs.SetInt("UsedSlots", PlayerPrefs.GetInt("UsedSlots") + 1);
		int temp = currentSlot;
		currentSlot = PlayerPrefs.GetInt("UsedSlots");
		string tutorialString = currentSlot + "TutorialDone";
		string slotSaved = currentSlot + "SlotSaved";
		PlayerPrefsX.SetBool(tutorialString, true);
		PlayerPrefsX.SetBool(slotSaved, true);
		StartCoroutine_Auto(SaveGame());
		saveCounter = currentSlot;
		currentSlot = temp;
		PlayerPrefs.SetInt("Current Slot", temp);
		// When UsedSlots reaches a multiple of six times PageNum, NewPage is set.
		if (PlayerPrefs.GetInt("UsedSlots") == 6 * PlayerPrefs.GetInt("PageNum"))
		{
			PlayerPrefsX.SetBool("NewPage", true);
		}
	}
	public virtual void saveToSlotCurrent()
	{
		StartCoroutine_Auto(SaveGame());
		saveCounter = currentSlot;
	}
	public virtual void saveToSlotOverwrite()
	{
		int temp = currentSlot;
		if (emSl != 0)
		{
			currentSlot = emSl;
		}
		else
		{
			// With no empty slot found, the target rotates using OverShoot. For example, with
			// MaxSlots 10 and OverShoot 0 the result is 0, which becomes 10, and OverShoot goes to
			// 8. Later calls give 8, then 9, then 10 again.
			currentSlot = (PlayerPrefs.GetInt("MaxSlots") + PlayerPrefs.GetInt("OverShoot")) % PlayerPrefs.GetInt("MaxSlots");
			if (currentSlot == 0)
			{
				currentSlot = PlayerPrefs.GetInt("MaxSlots");
			}
			if (currentSlot == PlayerPrefs.GetInt("MaxSlots"))
			{
				PlayerPrefs.SetInt("OverShoot", PlayerPrefs.GetInt("OverShoot") + 8);
			}
			else
			{
				PlayerPrefs.SetInt("OverShoot", PlayerPrefs.GetInt("OverShoot") + 1);
			}
		}
		string tutorialString = currentSlot + "TutorialDone";
		string slotSaved = currentSlot + "SlotSaved";
		PlayerPrefsX.SetBool(tutorialString, true);
		PlayerPrefsX.SetBool(slotSaved, true);
		StartCoroutine_Auto(SaveGame());
		saveCounter = currentSlot;
		currentSlot = temp;
		PlayerPrefs.SetInt("Current Slot", temp);
		emSl = 0;
	}
	public virtual void saveToAutoSave()
	{
		int temp = currentSlot;
		// Slot -1 holds the autosave.
		currentSlot = -1;
		string tutorialString = currentSlot + "TutorialDone";
		string slotSaved = currentSlot + "SlotSaved";
		PlayerPrefsX.SetBool(tutorialString, true);
		PlayerPrefsX.SetBool(slotSaved, true);
		StartCoroutine_Auto(SaveGame());
		currentSlot = temp;
		PlayerPrefs.SetInt("Current Slot", temp);
	}
	public virtual IEnumerator saveToAutoSave1()
	{
		// Skipped entirely while the tutorial is on. Before saving, playback is stopped, or an
		// explosion in progress is awaited. currentSlot stays -1 during that wait.
		if (!((GlobalVariables)(global.GetComponent(typeof(GlobalVariables)))).tutorialOn)
		{
			Debug.Log("TTTTTTTTTTTTTTTTTTTTTTT");
			int temp = currentSlot;
			currentSlot = -1;
			string tutorialString = currentSlot + "TutorialDone";
			string slotSaved = currentSlot + "SlotSaved";
			PlayerPrefsX.SetBool(tutorialString, true);
			PlayerPrefsX.SetBool(slotSaved, true);
			if (((PlaybackMode)(GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode)))).playbackOn)
			{
				((PlaybackMode)(GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode)))).StopPlay();
			}
			else
			{
				if (((GlobalVariables)(global.GetComponent(typeof(GlobalVariables)))).isdeleting)
				{
					yield return StartCoroutine(((ConfirmDestroy)(GameObject.Find("ConfirmButton").GetComponent(typeof(ConfirmDestroy)))).StopExplosion());
				}
			}
			StartCoroutine_Auto(SaveGame());
			currentSlot = temp;
			PlayerPrefs.SetInt("Current Slot", temp);
			PlayerPrefsX.SetBool("NoPanel", false);
		}
	}
	public virtual void saveToSlot()
	{
		bool isFilled = true;
		string saved = null;
		// From a slot at or below 7, the method looks for the first slot from 8 up to UsedSlots
		// that lacks a SlotSaved flag. If every slot is taken, it adds a new slot while UsedSlots
		// differs from MaxSlots, and otherwise overwrites the next slot in rotation. A current
		// slot above 7 is saved in place. Afterwards every menu-window flag is cleared.
		if (currentSlot <= 7)
		{
			for (int i = 8; i <= PlayerPrefs.GetInt("UsedSlots"); i++)
			{
				saved = i + "SlotSaved";
				if (!PlayerPrefsX.GetBool(saved))
				{
					isFilled = false;
					emSl = i;
					break;
				}
			}
			if (isFilled)
			{
				if (PlayerPrefs.GetInt("UsedSlots") != PlayerPrefs.GetInt("MaxSlots"))
				{
					saveToSlotNew();
				}
				else
				{
					saveToSlotOverwrite();
				}
			}
			else
			{
				saveToSlotOverwrite();
			}
		}
		else
		{
			saveToSlotCurrent();
		}
		((GlobalVariables)(global.GetComponent(typeof(GlobalVariables)))).noMenuWindow = false;
		((GlobalVariables)(global.GetComponent(typeof(GlobalVariables)))).noSaveWindow = false;
		((GlobalVariables)(global.GetComponent(typeof(GlobalVariables)))).noHelpWindow = false;
		((GlobalVariables)(global.GetComponent(typeof(GlobalVariables)))).noWindow = false;
		((GlobalVariables)(global.GetComponent(typeof(GlobalVariables)))).noUnlockWindow = false;
		((GlobalVariables)(global.GetComponent(typeof(GlobalVariables)))).sideTouched = false;
		isSaving = false;
	}
	public virtual void OnApplicationPause(bool pauseStatus)
	{
		// When the app pauses, snapTo is called on the menu selector.
		if (pauseStatus)
		{
			snap.snapTo();
		}
	}
}
