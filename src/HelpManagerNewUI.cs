/*
 * Toggles a help panel on a UI canvas: activating shows a blocking image, enables the optional
 * collider, fires "isOn" and hides this object's own Image, while deactivating undoes each step.
 * isHelp makes a repeated call to either method do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class HelpManagerNewUI : MonoBehaviour
{
	public Animator helpAnimator;
	public BoxCollider uiDisabler;
	public Image uiDisable;
	private bool isHelp;

	public virtual void Start()
	{
		isHelp = false;
	}

	public virtual void Update()
	{
	}

	public virtual void ActivateHelp()
	{
		if(!isHelp)
		{
			isHelp = true;
			uiDisable.enabled = true;

			if(uiDisabler != null)
			{
				uiDisabler.enabled = true;
			}

			helpAnimator.SetTrigger("isOn");
			((Image)GetComponent(typeof(Image))).enabled = false;
		}
	}

	public virtual void DeactivateHelp()
	{
		if(isHelp)
		{
			isHelp = false;
			uiDisable.enabled = false;

			if(uiDisabler != null)
			{
				uiDisabler.enabled = false;
			}

			helpAnimator.SetTrigger("isOff");
			((Image)GetComponent(typeof(Image))).enabled = true;
		}
	}
}
