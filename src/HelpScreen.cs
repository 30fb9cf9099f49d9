/*
 * Slides a help panel from its starting position to the screen centre; once it settles, the next
 * click slides it back out, re-enables the help button's UI and destroys the panel. An object
 * tagged HelpButton must exist at Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HelpScreen : MonoBehaviour
{
	private HelpButton help;
	private Vector3 targetPos;
	private Vector3 startPos;
	private float speed;
	private bool dismiss;
	private bool inPosition;
	private float aspectRatio;

	public HelpScreen()
	{
		targetPos = new Vector3(0.5f, 0.5f, 2);
		speed = 7.5f;
	}

	public virtual void Start()
	{
		aspectRatio = GetComponent("GUITexture").guiTexture.GetScreenRect().height / GetComponent("GUITexture").guiTexture.GetScreenRect().width;

		Vector3 tempScale = transform.localScale;

		// Height is 80% of the screen in both orientations, width 40% in landscape and 80% in
		// portrait; a 540-pixel rect on a 1080-pixel screen gives y = 0.8 * 1080 / 540 = 1.6.
		if(Screen.width >= Screen.height)
		{
			tempScale.y = 0.8f * Screen.height / GetComponent("GUITexture").guiTexture.GetScreenRect().height;
			tempScale.x = 0.4f * Screen.width / GetComponent("GUITexture").guiTexture.GetScreenRect().width;
		}
		else
		{
			tempScale.y = 0.8f * Screen.height / GetComponent("GUITexture").guiTexture.GetScreenRect().height;
			tempScale.x = 0.8f * Screen.width / GetComponent("GUITexture").guiTexture.GetScreenRect().width;
		}

		transform.localScale = tempScale;

		startPos = transform.position;
		help = (HelpButton)GameObject.FindGameObjectWithTag("HelpButton").GetComponent(typeof(HelpButton));
		StartCoroutine(Move(targetPos, false));
	}

	public virtual IEnumerator Move(Vector3 targetPos, bool destroy)
	{
		if(destroy)
		{
			while(((GUITexture)GetComponent(typeof(GUITexture))).guiTexture.GetScreenRect().yMax / Screen.height >= 0)
			{
				transform.position = Vector3.Lerp(transform.position, targetPos, speed * Time.deltaTime);
				yield return null;
			}
		}
		else
		{
			// Each frame covers speed * deltaTime of the remaining gap, 7.5 / 60 = 0.125 at 60
			// fps, so it never lands exactly; the 0.01 threshold stops the loop and the assignment
			// below snaps it.
			while(Vector3.Distance(transform.position, targetPos) > 0.01f)
			{
				transform.position = Vector3.Lerp(transform.position, targetPos, speed * Time.deltaTime);
				yield return null;
			}
		}

		transform.position = targetPos;

		if(destroy)
		{
			help.ReEnableButtons();
			DestroyObject(gameObject);
		}
		else
		{
			inPosition = true;
		}
	}

	public virtual void Update()
	{
		if(Input.GetMouseButtonDown(0) && (inPosition && !dismiss))
		{
			dismiss = true;
			StartCoroutine(Move(startPos, true));
		}
	}
}
