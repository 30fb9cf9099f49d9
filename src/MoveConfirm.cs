using UnityEngine;
using System.Collections;

[System.Serializable]
public class MoveConfirm : MonoBehaviour
{
	private Vector3 inPos = new Vector3(0, 0, 0);
	private Vector3 outPos = new Vector3(0, -0.8f, 0);
	private Vector3 targetPos;
	private float speed = 12.0f;

	public virtual void MoveIn()
	{
		targetPos = inPos;
		// Calling MoveIn and MoveOut in quick succession leaves two coroutines pulling toward the
		// same last target.
		StartCoroutine(Move());
	}

	public virtual void MoveOut()
	{
		targetPos = outPos;
		StartCoroutine(Move());
	}

	public virtual IEnumerator Move()
	{
		while (Vector3.Distance(this.transform.position, targetPos) > 0.005f)
		{
			// Lerping by a fixed fraction each frame eases out and never quite arrives, hence the
			// 0.005 cutoff and the snap below.
			this.transform.position = Vector3.Lerp (this.transform.position, targetPos, speed * Time.deltaTime);
			yield return null;
		}

		this.transform.position = targetPos;
	}
}
