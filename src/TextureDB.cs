/*
 * Keeps slot textures and scene info strings across scene loads, with a static flag that allows
 * one instance. Both lists are indexed by slot and padded up to the requested index, and fillCheck
 * records which texture indexes were filled. Escape autosaves and loads the menu in the Test scene
 * and quits elsewhere, unless isNoExit or isNoExitSave is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TextureDB : MonoBehaviour {
	//Script holder
	private SaveGameToSlot svS;
	
	private ArrayList TexArr = new ArrayList();
	private List<Texture2D> TexList = new List<Texture2D>();
	private List<int> fillCheck = new List<int>();
	[System.NonSerialized]
	private static bool isExist = false;
	public bool isNoExit = true;
	public bool isNoExitSave = false;
	
	private List<string> jsonsList = new List<string>();
	
	public virtual void Awake (){
		// The first instance marks itself and persists; any later copy destroys itself.
		if(!isExist){
			DontDestroyOnLoad(transform.gameObject);
			isExist = true;
		} else {
			Destroy(gameObject);
		}
	}
	
	public virtual void Start (){
	}
	
	public virtual void Update (){
		if(!isNoExit && !isNoExitSave && Input.GetKeyDown(KeyCode.Escape)){
			if(Application.loadedLevelName == "Test"){
				StartCoroutine_Auto(saveForBackExit());
			} else {
				Application.Quit();
			}
		}
	}
	
	public virtual IEnumerator saveForBackExit (){
		yield return StartCoroutine(GameObject.Find("GlobalVariables").GetComponent<SaveAndLoadBuild>().saveToAutoSave1());
		Application.LoadLevel("menu");
	}
	//Fill n element
	public virtual void FillElement (Texture2D tex, int i){
		// Pads with textures a third of the screen size so that index i exists; for an empty list
		// and i 2 this gives three entries, and the last is then replaced by tex.
		while(TexList.Count < i+1){
			TexList.Add(new Texture2D(Screen.width/3, Screen.height/3, TextureFormat.RGB24, false));
		}
		TexList[i] = tex;
		
		// fillCheck can hold the same index more than once; CheckIfFilled only tests membership.
		fillCheck.Add(i);
	}
	
	public virtual bool CheckIfFilled (int i){
		return (fillCheck.Contains(i) ? true : false);
	}
	
	//Set new element in collection
	public virtual void SetNewElement (byte[] bytes, int i){
		while(TexList.Count < i+1){
			TexList.Add(new Texture2D(Screen.width/3, Screen.height/3, TextureFormat.RGB24, false));
		}
		
		TexList[i].LoadImage(bytes);
		fillCheck.Add(i);
	}
	
	public virtual void SetNewSceneInfo (string info, int z){
		if(jsonsList.Count > z){
			jsonsList[z] = info;
		} else {
			// With two entries and z 4, indexes 2 and 3 get empty strings and index 4 gets info.
			for(var i = jsonsList.Count; i <= z; i++){
				if(i == z){
					jsonsList.Add(info);
				} else {
					jsonsList.Add("");
				}
			}
		}
	}
	
	public virtual void ResetSceneInfo (){
		jsonsList.Clear();
	}
	
	//For Saving
	public virtual void OverwriteElement (byte[] bytes, int i){
		// A filled slot's texture is destroyed and swapped for a full-screen-sized one at the same
		// index, so the list keeps its length and order.
		if(CheckIfFilled(i)){
			DestroyObject(TexList[i]);
			TexList.RemoveAt(i);
			TexList.Insert(i, new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false));
			TexList[i].LoadImage(bytes);
		} else {
			while(TexList.Count < i+1){
				TexList.Add(new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false));
			}
			TexList[i].LoadImage(bytes);
			fillCheck.Add(i);
		}
	}
	
	public virtual void DeleteElement (int i){
	}
	//Selecting Texture
	public virtual Texture2D GetElement (int i){
		return TexList[i];
	}
	
	public virtual string GetSceneInfo (int i){
		return jsonsList[i];
	}
	
	public virtual int GetLength (){
		return TexList.Count;
	}
	
	public virtual int GetSceneInfoLength (){
		return jsonsList.Count;
	}
}
