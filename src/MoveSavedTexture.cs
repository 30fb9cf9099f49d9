using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class MoveSavedTexture : MonoBehaviour
{
	private Vector3 targetPos;
	private Vector3 destinationPos = new Vector3(0.062f, 0.95f, -1);
	private Vector3 startPos = new Vector3(0.5f, 0.5f, -1);
	private float speed = 3.5f;

	public virtual void Start ()
	{
	}


	/// <summary>
	/// Flies the just-saved thumbnail from screen centre to the save button, then hands it to
	/// DisplayThumbnail.
	/// </summary>
	public virtual IEnumerator SetTextureAndMove(Texture2D pTex)
	{
		((GUITexture)this.GetComponent(typeof(GUITexture))).texture = pTex;

		targetPos = destinationPos;
		this.transform.position = startPos;

		Vector3 direction = destinationPos - startPos;

		while(Vector3.Distance(this.transform.position, targetPos) > 0.005f)
		{
			this.transform.position = Vector3.Lerp(this.transform.position, targetPos, speed * Time.deltaTime);
			yield return null;
		}

		// Resets to centre and clears the texture so the next save starts from a blank tile.
		this.transform.position = startPos;
		((GUITexture)this.GetComponent(typeof(GUITexture))).texture = null;

		((DisplayThumbnail)GameObject.FindGameObjectWithTag("SaveButton").GetComponent(typeof(DisplayThumbnail))).ShowTexture();
	}
}
