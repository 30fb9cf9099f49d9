/*
 * Splash sequence: after two seconds shows this Image and the second child, then two seconds later
 * loads the "Menu" scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class ImgScale : MonoBehaviour
{
	public virtual void Start()
	{
		StartCoroutine(SwitchLogos());
	}

	public virtual IEnumerator SwitchLogos()
	{
		yield return new WaitForSeconds(2.0f);
		((Image)GetComponent(typeof(Image))).enabled = true;
		transform.GetChild(1).gameObject.SetActive(true);
		yield return new WaitForSeconds(2.0f);
		Application.LoadLevel("Menu");
	}
}
