/*
 * Seeds PlayerPrefs once, on first run, with seven ready-made model slots and the app-wide
 * defaults. Slot 1 is a single hard-coded cube; slots 2 to 7 are parsed from the JSON text assets
 * model1 to model6. Each slot is collected into three index-aligned lists, then written under keys
 * prefixed with the slot number, and the shared settings are rewritten and saved after every slot.
 * FillBanner reads the LinkToConnect value written here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;
using UnityEngine;

[Serializable]
public class GenerateModelSet : MonoBehaviour
{
	/// <summary>
	/// posList, colorList and stickerList stay index-aligned: entry i in each describes the same
	/// cube.
	/// </summary>
	private List<Vector3> posList;
	private List<string> colorList;
	private List<Vector3> stickerList;

	/// <summary>
	/// 1-based slot number used as the key prefix, one more than the loop index.
	/// </summary>
	public int currentSlot;

	private int cubeCount;

	/// <summary>
	/// modelN feeds slot N + 1, so model1 is slot 2 and model6 is slot 7.
	/// </summary>
	public TextAsset model1;
	public TextAsset model2;
	public TextAsset model3;
	public TextAsset model4;
	public TextAsset model5;
	public TextAsset model6;

	public GenerateModelSet()
	{
		posList = new List<Vector3>();
		colorList = new List<string>();
		stickerList = new List<Vector3>();
	}

	public virtual void Start()
	{
		OnFirstBloxRun();
	}

	public virtual void Update()
	{
	}

	public virtual void OnFirstBloxRun()
	{
		// Once "v3.0" is true, later starts skip generation, so slots the player has changed are
		// never overwritten.
		if (PlayerPrefsX.GetBool("v3.0"))
		{
		}
		else
		{
			PlayerPrefsX.SetBool("v3.0", true);
			PlayerPrefsX.SetBool("Generation Done", true);
			PlayerPrefs.SetString("PlayerName", "Anon");
			PlayerPrefs.SetString("PackageName", "Blox_3D_Junior");
			PlayerPrefs.SetString("Version", "3.0");
			PlayerPrefs.SetString("Platform", "Android");
			genModels();
		}
	}

	public virtual void genModels()
	{
		// Declared outside the loop so each case sets them before the shared save code reads them.
		float size = 0;
		float maxSize = 0;
		float height = 0;
		for (int slotIdx = 0; slotIdx < 7; slotIdx++)
		{
			currentSlot = (slotIdx + 1);
			// Cleared for each slot, otherwise cubes from the previous model would be saved again.
			posList.Clear();
			colorList.Clear();
			stickerList.Clear();
			switch (slotIdx)
			{
				case 0:
					// Slot 1 needs no asset: zoom 4, max zoom 20, light height 25 and one red cube
					// at the origin.
					size = 4f;
					maxSize = 20f;
					height = 25f;
					posList.Add(new Vector3(0, 0, 0));
					colorList.Add("Red");
					stickerList.Add(new Vector3(16.16f, 16.16f, 16.16f));
					break;
				case 1:
					// Each asset holds a "header" object with the camera and light values and a
					// "details" object of model lines; a missing key throws KeyNotFoundException.
					Dictionary<string, object> dict = MiniJSON.Json.Deserialize(model1.text) as Dictionary<string, object>;
					Dictionary<string, object> prop_data = dict["header"] as Dictionary<string, object>;
					Dictionary<string, object> data = dict["details"] as Dictionary<string, object>;
					// Convert.ToSingle with the invariant culture accepts either a number or a
					// string header value with a dot decimal separator.
					size = Convert.ToSingle(prop_data["Camera Zoom"], CultureInfo.InvariantCulture);
					maxSize = Convert.ToSingle(prop_data["Max Camera Zoom"], CultureInfo.InvariantCulture);
					height = Convert.ToSingle(prop_data["Light Height"], CultureInfo.InvariantCulture);
					// Lines are read by the keys "1" to "Count", so the details keys must run from
					// 1 with no gaps.
					for (int linenbr = 0; linenbr < data.Count; linenbr++)
					{
						object tmp = data[(linenbr + 1).ToString()];
						// A numeric detail value is turned into a string so the split below can
						// treat every line alike.
						if (tmp != null && !(tmp is string))
						{
							tmp = Convert.ToString(tmp, CultureInfo.InvariantCulture);
						}
						// Fields are split on single spaces: field 0 is skipped, 1 to 3 give the
						// position, 4 the colour name and 5 to 7 the sticker vector. For "7 0 1 0
						// Blue 5 5 5" that is position (0, 1, 0), colour "Blue" and sticker (5, 5,
						// 5). Two spaces in a row make an empty field, and parsing it throws.
						string[] splittedLine = ((string) tmp).Split(new char[]{' '});
						posList.Add(new Vector3(Single.Parse(splittedLine[1], CultureInfo.InvariantCulture), Single.Parse(splittedLine[2], CultureInfo.InvariantCulture), Single.Parse(splittedLine[3], CultureInfo.InvariantCulture)));
						colorList.Add(splittedLine[4]);
						stickerList.Add(new Vector3(Single.Parse(splittedLine[5], CultureInfo.InvariantCulture), Single.Parse(splittedLine[6], CultureInfo.InvariantCulture), Single.Parse(splittedLine[7], CultureInfo.InvariantCulture)));
					}
					break;
				case 2:
					// Same parsing as case 1, for model2 and slot 3.
					Dictionary<string, object> dict2 = MiniJSON.Json.Deserialize(model2.text) as Dictionary<string, object>;
					Dictionary<string, object> prop_data2 = dict2["header"] as Dictionary<string, object>;
					Dictionary<string, object> data2 = dict2["details"] as Dictionary<string, object>;
					size = Convert.ToSingle(prop_data2["Camera Zoom"], CultureInfo.InvariantCulture);
					maxSize = Convert.ToSingle(prop_data2["Max Camera Zoom"], CultureInfo.InvariantCulture);
					height = Convert.ToSingle(prop_data2["Light Height"], CultureInfo.InvariantCulture);
					for (int linenbr2 = 0; linenbr2 < data2.Count; linenbr2++)
					{
						object tmp2 = data2[(linenbr2 + 1).ToString()];
						if (tmp2 != null && !(tmp2 is string))
						{
							tmp2 = Convert.ToString(tmp2, CultureInfo.InvariantCulture);
						}
						string[] splittedLine2 = ((string) tmp2).Split(new char[]{' '});
						posList.Add(new Vector3(Single.Parse(splittedLine2[1], CultureInfo.InvariantCulture), Single.Parse(splittedLine2[2], CultureInfo.InvariantCulture), Single.Parse(splittedLine2[3], CultureInfo.InvariantCulture)));
						colorList.Add(splittedLine2[4]);
						stickerList.Add(new Vector3(Single.Parse(splittedLine2[5], CultureInfo.InvariantCulture), Single.Parse(splittedLine2[6], CultureInfo.InvariantCulture), Single.Parse(splittedLine2[7], CultureInfo.InvariantCulture)));
					}
					break;
				case 3:
					// Same parsing as case 1, for model3 and slot 4.
					Dictionary<string, object> dict3 = MiniJSON.Json.Deserialize(model3.text) as Dictionary<string, object>;
					Dictionary<string, object> prop_data3 = dict3["header"] as Dictionary<string, object>;
					Dictionary<string, object> data3 = dict3["details"] as Dictionary<string, object>;
					size = Convert.ToSingle(prop_data3["Camera Zoom"], CultureInfo.InvariantCulture);
					maxSize = Convert.ToSingle(prop_data3["Max Camera Zoom"], CultureInfo.InvariantCulture);
					height = Convert.ToSingle(prop_data3["Light Height"], CultureInfo.InvariantCulture);
					for (int linenbr3 = 0; linenbr3 < data3.Count; linenbr3++)
					{
						object tmp3 = data3[(linenbr3 + 1).ToString()];
						if (tmp3 != null && !(tmp3 is string))
						{
							tmp3 = Convert.ToString(tmp3, CultureInfo.InvariantCulture);
						}
						string[] splittedLine3 = ((string) tmp3).Split(new char[]{' '});
						posList.Add(new Vector3(Single.Parse(splittedLine3[1], CultureInfo.InvariantCulture), Single.Parse(splittedLine3[2], CultureInfo.InvariantCulture), Single.Parse(splittedLine3[3], CultureInfo.InvariantCulture)));
						colorList.Add(splittedLine3[4]);
						stickerList.Add(new Vector3(Single.Parse(splittedLine3[5], CultureInfo.InvariantCulture), Single.Parse(splittedLine3[6], CultureInfo.InvariantCulture), Single.Parse(splittedLine3[7], CultureInfo.InvariantCulture)));
					}
					break;
				case 4:
					// Same parsing as case 1, for model4 and slot 5.
					Dictionary<string, object> dict4 = MiniJSON.Json.Deserialize(model4.text) as Dictionary<string, object>;
					Dictionary<string, object> prop_data4 = dict4["header"] as Dictionary<string, object>;
					Dictionary<string, object> data4 = dict4["details"] as Dictionary<string, object>;
					size = Convert.ToSingle(prop_data4["Camera Zoom"], CultureInfo.InvariantCulture);
					maxSize = Convert.ToSingle(prop_data4["Max Camera Zoom"], CultureInfo.InvariantCulture);
					height = Convert.ToSingle(prop_data4["Light Height"], CultureInfo.InvariantCulture);
					for (int linenbr4 = 0; linenbr4 < data4.Count; linenbr4++)
					{
						object tmp4 = data4[(linenbr4 + 1).ToString()];
						if (tmp4 != null && !(tmp4 is string))
						{
							tmp4 = Convert.ToString(tmp4, CultureInfo.InvariantCulture);
						}
						string[] splittedLine4 = ((string) tmp4).Split(new char[]{' '});
						posList.Add(new Vector3(Single.Parse(splittedLine4[1], CultureInfo.InvariantCulture), Single.Parse(splittedLine4[2], CultureInfo.InvariantCulture), Single.Parse(splittedLine4[3], CultureInfo.InvariantCulture)));
						colorList.Add(splittedLine4[4]);
						stickerList.Add(new Vector3(Single.Parse(splittedLine4[5], CultureInfo.InvariantCulture), Single.Parse(splittedLine4[6], CultureInfo.InvariantCulture), Single.Parse(splittedLine4[7], CultureInfo.InvariantCulture)));
					}
					break;
				case 5:
					// Same parsing as case 1, for model5 and slot 6.
					Dictionary<string, object> dict5 = MiniJSON.Json.Deserialize(model5.text) as Dictionary<string, object>;
					Dictionary<string, object> prop_data5 = dict5["header"] as Dictionary<string, object>;
					Dictionary<string, object> data5 = dict5["details"] as Dictionary<string, object>;
					size = Convert.ToSingle(prop_data5["Camera Zoom"], CultureInfo.InvariantCulture);
					maxSize = Convert.ToSingle(prop_data5["Max Camera Zoom"], CultureInfo.InvariantCulture);
					height = Convert.ToSingle(prop_data5["Light Height"], CultureInfo.InvariantCulture);
					for (int linenbr5 = 0; linenbr5 < data5.Count; linenbr5++)
					{
						object tmp5 = data5[(linenbr5 + 1).ToString()];
						if (tmp5 != null && !(tmp5 is string))
						{
							tmp5 = Convert.ToString(tmp5, CultureInfo.InvariantCulture);
						}
						string[] splittedLine5 = ((string) tmp5).Split(new char[]{' '});
						posList.Add(new Vector3(Single.Parse(splittedLine5[1], CultureInfo.InvariantCulture), Single.Parse(splittedLine5[2], CultureInfo.InvariantCulture), Single.Parse(splittedLine5[3], CultureInfo.InvariantCulture)));
						colorList.Add(splittedLine5[4]);
						stickerList.Add(new Vector3(Single.Parse(splittedLine5[5], CultureInfo.InvariantCulture), Single.Parse(splittedLine5[6], CultureInfo.InvariantCulture), Single.Parse(splittedLine5[7], CultureInfo.InvariantCulture)));
					}
					break;
				case 6:
					// Same parsing as case 1, for model6 and slot 7.
					Dictionary<string, object> dict6 = MiniJSON.Json.Deserialize(model6.text) as Dictionary<string, object>;
					Dictionary<string, object> prop_data6 = dict6["header"] as Dictionary<string, object>;
					Dictionary<string, object> data6 = dict6["details"] as Dictionary<string, object>;
					size = Convert.ToSingle(prop_data6["Camera Zoom"], CultureInfo.InvariantCulture);
					maxSize = Convert.ToSingle(prop_data6["Max Camera Zoom"], CultureInfo.InvariantCulture);
					height = Convert.ToSingle(prop_data6["Light Height"], CultureInfo.InvariantCulture);
					for (int linenbr6 = 0; linenbr6 < data6.Count; linenbr6++)
					{
						object tmp6 = data6[(linenbr6 + 1).ToString()];
						if (tmp6 != null && !(tmp6 is string))
						{
							tmp6 = Convert.ToString(tmp6, CultureInfo.InvariantCulture);
						}
						string[] splittedLine6 = ((string) tmp6).Split(new char[]{' '});
						posList.Add(new Vector3(Single.Parse(splittedLine6[1], CultureInfo.InvariantCulture), Single.Parse(splittedLine6[2], CultureInfo.InvariantCulture), Single.Parse(splittedLine6[3], CultureInfo.InvariantCulture)));
						colorList.Add(splittedLine6[4]);
						stickerList.Add(new Vector3(Single.Parse(splittedLine6[5], CultureInfo.InvariantCulture), Single.Parse(splittedLine6[6], CultureInfo.InvariantCulture), Single.Parse(splittedLine6[7], CultureInfo.InvariantCulture)));
					}
					break;
			}
			cubeCount = posList.Count;
			// For slot 3 the keys are "3 Colors", "3 Positions", "3 Stickers" and "3 Cube Count",
			// with no space in "3TutorialDone", "3TutorialNo" and "3SlotSaved".
			string savedColors = currentSlot + " Colors";
			string savedCubesPos = currentSlot + " Positions";
			string savedStickers = currentSlot + " Stickers";
			string savedCubesNum = currentSlot + " Cube Count";
			string savedTutDone = currentSlot + "TutorialDone";
			string savedTutCounter = currentSlot + "TutorialNo";
			string savedData = currentSlot + "SlotSaved";
			string[] arrayOfColors = colorList.ToArray();
			Vector3[] cubesPos = posList.ToArray();
			Vector3[] cubesStickers = stickerList.ToArray();
			// The arrays are only written for a non-empty model, but the cube count is always
			// written, so zero marks a slot without cube data.
			if (cubeCount > 0)
			{
				PlayerPrefsX.SetVector3Array(savedCubesPos, cubesPos);
				PlayerPrefsX.SetStringArray(savedColors, arrayOfColors);
				PlayerPrefsX.SetVector3Array(savedStickers, cubesStickers);
			}
			PlayerPrefs.SetInt(savedCubesNum, cubeCount);
			string camSize = currentSlot + " Camera Size";
			PlayerPrefs.SetFloat(camSize, size);
			string maxCamSize = currentSlot + " Max Camera Size";
			PlayerPrefs.SetFloat(maxCamSize, maxSize);
			string camHeight = currentSlot + " Light Height";
			PlayerPrefs.SetFloat(camHeight, height);
			// Each slot starts with its tutorial not done, its step counter at 0, and is marked as
			// saved.
			PlayerPrefsX.SetBool(savedTutDone, false);
			PlayerPrefs.SetInt(savedTutCounter, 0);
			PlayerPrefsX.SetBool(savedData, true);
			PlayerPrefsX.SetBool("loadTex", true);
			// A value under 8, including the 0 of a fresh install, becomes 7; a value of 8 or more
			// is kept.
			if (PlayerPrefs.GetInt("UsedSlots") < 8)
			{
				PlayerPrefs.SetInt("UsedSlots", 7);
			}
			PlayerPrefs.SetInt("MaxSlots", 48);
			// Clamps to the maximum just set, so 50 becomes 48.
			if (PlayerPrefs.GetInt("UsedSlots") > PlayerPrefs.GetInt("MaxSlots"))
			{
				PlayerPrefs.SetInt("UsedSlots", PlayerPrefs.GetInt("MaxSlots"));
			}
			// These shared values are identical on every pass, so writing them seven times has the
			// same result as writing them once.
			PlayerPrefs.SetInt("OverShoot", 8);
			PlayerPrefs.SetInt("PageNum", 2);
			PlayerPrefs.SetInt("MaxPageNum", 2);
			PlayerPrefs.SetInt("SnapPageNum", 1);
			PlayerPrefsX.SetBool("Subscription", false);
			// Only a false value is rewritten, so an existing purchase flag of true survives.
			if (!PlayerPrefsX.GetBool("ColourBought"))
			{
				PlayerPrefsX.SetBool("ColourBought", false);
			}
			PlayerPrefs.SetString("LinkToConnect", "NULL");
			PlayerPrefsX.SetBool("Flipper", false);
			PlayerPrefsX.SetBool("NewPage", false);
			PlayerPrefsX.SetBool("parentGate", false);
			// Saved after every slot, so slots finished before an interruption are already stored.
			PlayerPrefs.Save();
		}
	}
}
