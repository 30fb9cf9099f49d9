using UnityEngine;

/// <summary>
/// One of the parental gate's swipe cards; it fills the screen, as the menu background does in
/// ManageUiMenu.ChangeLayout.
/// </summary>
[System.Serializable]
public class ScaleGates : MonoBehaviour
{
	public virtual void ScaleGate()
	{
		Vector3 worldExtents = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		transform.localScale = Vector3.one;
		Vector3 rescale = Vector3.one;
		rescale.x = 2f * worldExtents.x / GetComponent<SpriteRenderer>().renderer.bounds.size.x;
		rescale.y = 2f * worldExtents.y / GetComponent<SpriteRenderer>().renderer.bounds.size.y;
		transform.localScale = rescale;
	}
}
