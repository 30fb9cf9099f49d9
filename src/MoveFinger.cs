using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MoveFinger : MonoBehaviour
{
	private List<float> yPos = new List<float>();
	private int index;
	private float moveSpeed = 3.5f;
	private GameObject[] cubes;

	private bool stoppingTut;
	private bool underConstruct;

	public virtual void Awake()
	{
		// Finger heights for six steps: add a cube, pause, speed up, travel, remove cubes, leave.
		yPos.Add(1.5f);
		yPos.Add(4.5f);
		yPos.Add(2);
		yPos.Add(3.5f);
		yPos.Add(2);
		yPos.Add(6.4f);
	}

	public virtual void StartTut()
	{
		if (!stoppingTut)
			StartCoroutine("StartSequence");
	}

	public virtual IEnumerator StartSequence()
	{
		yield return new WaitForSeconds(0.5f);
		cubes = GameObject.FindGameObjectsWithTag("Cube");

		// Disables touch on every cube so the player cannot edit the design while the demo plays.
		foreach (GameObject cube in cubes)
			((FaceTouch)cube.GetComponent(typeof(FaceTouch))).enabled = false;

		if (!stoppingTut)
			StartCoroutine("MoveTo", yPos[index]);
	}

	// Move the finger to the destination
	public virtual IEnumerator MoveTo(float yPos)
	{
		var targetPos = new Vector3(0.8f, yPos, 0.36f);

		while(Vector3.Distance(this.transform.position, targetPos) > 0.2f)
		{
			this.transform.position = Vector3.Lerp(this.transform.position, targetPos, moveSpeed * Time.deltaTime);
			yield return null;
		}

		TakeAction();
	}

	// When the finger is at the destination
	public virtual void TakeAction()
	{
		if (index == 0)
		{
			GameObject cube = GameObject.FindGameObjectWithTag("Cube");
			// The flag lets StopSequence wait until a tap call has returned before renaming cubes.
			underConstruct = true;
			((ColorUVMap)cube.GetComponent(typeof(ColorUVMap))).TutorialAddTap();
			underConstruct = false;
			// Tags the original cube "First" so the removal step spares it; the name is reset at
			// the end.
			cube.name = "First";
		}
		else if (index == 1)
		{
			// Step 1 only waits; StartNextAction advances the index itself, so return skips the
			// increment below.
			if (!stoppingTut)
				StartCoroutine("StartNextAction");
			return;
		}
		else if (index == 2)
		{
			// Faster travel for steps 2 to 3, undone by the division at step 4.
			moveSpeed *= 2.8f;
		}
		else if (index == 4)
		{
			cubes = GameObject.FindGameObjectsWithTag("Cube");
			foreach (GameObject cube in cubes)
				if (cube.name != "First")
				{
					underConstruct = true;
					((ColorUVMap)cube.GetComponent(typeof(ColorUVMap))).TutorialDestroyTap();
					underConstruct = false;
				}
			moveSpeed /= 2.8f;
		}

		index++;

		if (index < yPos.Count)
		{
			if (!stoppingTut)
				StartCoroutine("MoveTo", yPos[index]);
		}
		else
		{
			GameObject cube = GameObject.FindGameObjectWithTag("Cube");
			cube.name = "Cube";

			StartCoroutine(((Tutorial)GameObject.Find("GlobalVariables").GetComponent(typeof(Tutorial))).StopTutorial());
		}
	}

	public virtual IEnumerator StopSequence()
	{
		// Set first so any in-flight MoveTo or TakeAction does not start a new coroutine.
		stoppingTut = true;

		// Coroutines stop by name, so they must have been started by name string.
		StopCoroutine("StartSequence");
		StopCoroutine("StartNextAction");
		StopCoroutine("MoveTo");

		while (underConstruct)
			yield return null;

		GameObject cube = GameObject.FindGameObjectWithTag("Cube");
		cube.name = "Cube";

		StartCoroutine(((Tutorial)GameObject.Find("GlobalVariables").GetComponent(typeof(Tutorial))).StopTutorial());
	}

	public virtual IEnumerator StartNextAction()
	{
		yield return new WaitForSeconds(1.2f);
		index++;

		if (!stoppingTut)
			StartCoroutine("MoveTo", yPos[index]);
	}
}
