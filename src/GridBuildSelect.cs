/*
 * Each grid slot shows the saved thumbnail for its slot number, or a default image when none is
 * stored, and loads that slot when tapped. Start must gather the save manager, loading icon and
 * parent grid first; a tap then spins the icon, disables every slot, waits one second, loads the
 * slot and moves the grid out of view.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GridBuildSelect : MonoBehaviour
{
	public int slot;
	private GameObject grid;
	private GUITexture tex;
	private SaveAndLoadBuild saveManager;
	private GameObject loadIcon;

	public virtual void Start()
	{
		saveManager = (SaveAndLoadBuild)GameObject.Find("GlobalVariables").GetComponent(typeof(SaveAndLoadBuild));
		loadIcon = GameObject.FindGameObjectWithTag("LoadingIcon");
		tex = (GUITexture)GetComponent(typeof(GUITexture));
		grid = transform.parent.gameObject;
		LoadTexture();
	}

	public virtual void LoadTexture()
	{
		// The key is built from the slot number, so slot 3 reads "3 Grid Image"; an unset key
		// comes back as an empty string.
		string s = PlayerPrefs.GetString(slot + " Grid Image");

		if(s == string.Empty)
		{
			print("Loading from Resources " + slot);
			tex.texture = (Texture2D)Resources.Load("New_Build", typeof(Texture2D));
		}
		else
		{
			byte[] bytes = System.Convert.FromBase64String(s);
			Texture2D texture = new Texture2D(Screen.width / 2, Screen.height / 2);
			texture.LoadImage(bytes);
			tex.texture = texture;
		}
	}

	public virtual void DisableAllGridButtons()
	{
		foreach(Transform child in grid.transform)
		{
			((GridBuildSelect)child.gameObject.GetComponent(typeof(GridBuildSelect))).enabled = false;
		}
	}

	public virtual IEnumerator OnTouch()
	{
		((RotatableGuiItem)loadIcon.GetComponent(typeof(RotatableGuiItem))).enabled = true;
		// Every slot in the grid is disabled before the wait, so a second tap can't start another load.
		DisableAllGridButtons();
		yield return new WaitForSeconds(1.0f);
		saveManager.LoadSlot(slot);
		((MoveGrid)grid.GetComponent(typeof(MoveGrid))).MoveOutOfView();
	}

	public virtual void Update()
	{
		if(Input.GetMouseButtonDown(0) && this.guiTexture.HitTest(Input.mousePosition))
		{
			StartCoroutine(OnTouch());
		}
	}
}
