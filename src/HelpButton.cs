/*
 * Opens the help overlay when tapped, but only while the scene is loaded and none of noHelp,
 * noHelpWindow or sideTouched is set. Opening hides this button, sets sideTouched, disables the UI
 * buttons and fires "isOn"; ReEnableButtons reverses these, and isHelp makes a repeated call to
 * either do nothing.
 */
using UnityEngine;

[System.Serializable]
public class HelpButton : MonoBehaviour
{
	public GameObject helpScreen;
	public Texture2D textureOn;
	public Texture2D textureOff;
	private bool isHelp;
	public Animator helpAnimator;
	private GlobalVariables global;

	public virtual void Start()
	{
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		isHelp = false;
	}

	public virtual void ShowHelpScreen()
	{
		if(!isHelp)
		{
			isHelp = true;
			global.sideTouched = true;
			((GUITexture)GetComponent(typeof(GUITexture))).enabled = false;
			StartCoroutine(global.DisableUIButtons());
			helpAnimator.SetTrigger("isOn");
			enabled = false;
		}
	}

	public virtual void ReEnableButtons()
	{
		if(isHelp)
		{
			isHelp = false;
			helpAnimator.SetTrigger("isOff");
			((GUITexture)GetComponent(typeof(GUITexture))).enabled = true;
			StartCoroutine(global.EnableUIButtons());
			global.sideTouched = false;
		}
	}

	public virtual void Update()
	{
		if(Input.GetMouseButtonDown(0) && (guiTexture.HitTest(Input.mousePosition) && (!global.noHelp && (!global.noHelpWindow && (!global.sideTouched && global.isSceneLoaded)))))
		{
			ShowHelpScreen();
		}
	}
}
