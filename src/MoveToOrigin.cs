using UnityEngine;
using System.Collections;

[System.Serializable]
public class MoveToOrigin : MonoBehaviour
{
	private Vector3 targetPos = new Vector3(0, -0.5f, 0);
	private float speed = 5;
	private float t;
	private GlobalVariables global;

	public virtual void Start()
	{
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
	}

	public virtual IEnumerator StartTicking()
	{
		// Restarts the one-second wait and cancels a return already running.
		Stop();
		t = 0;
		while (t < 1)
		{
			t += Time.deltaTime;
			yield return null;
		}

		// After one second the object returns home unless a side was touched meanwhile.
		if (!global.sideTouched)
			Move();

		t = 0;
	}

	public virtual void Move()
	{
		// Started by name so Stop can cancel it.
		StartCoroutine("Go");
	}

	public virtual void Stop()
	{
		StopCoroutine("Go");
	}

	public virtual IEnumerator Go()
	{
		while(Vector3.Distance(this.transform.position, targetPos) > 0.05f)
		{
			this.transform.position = Vector3.Lerp (this.transform.position, targetPos, speed * Time.deltaTime);
			yield return null;
		}

		this.transform.position = targetPos;
	}
}
