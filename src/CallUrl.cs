/*
 * Opens the URL in lo when clicked with fewer than two touches.
 */
using UnityEngine;

public class CallUrl : MonoBehaviour
{
	public string lo = string.Empty;

	public virtual void pointerClick() {
		if( Input.touchCount < 2 ) {
			Application.OpenURL(lo);
		}
	}
}
