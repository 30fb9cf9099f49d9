using UnityEngine;
using System.Collections;

[System.Serializable]
public class MoveGrid : MonoBehaviour
{
	private Vector3 targetPos;
	private float speed = 3;
	private bool inView;

	private GlobalVariables global;
	private GameObject loadIcon;

	public virtual void Start()
	{
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		loadIcon = GameObject.FindGameObjectWithTag("LoadingIcon");
	}

	public virtual void MoveIntoView()
	{
		inView = true;
		// Viewport coordinates: x 0.5 is centered, -0.5 is fully off the left edge.
		targetPos = new Vector3(0.5f, 0.933f, 1);
		StartCoroutine(Move());
	}

	public virtual void MoveOutOfView()
	{
		inView = false;
		targetPos = new Vector3(-0.5f, 0.933f, 1);
		StartCoroutine(Move());
		StartCoroutine(global.EnableUIButtons());
	}

	public virtual IEnumerator Move()
	{
		((RotatableGuiItem)loadIcon.GetComponent(typeof(RotatableGuiItem))).enabled = false;

		while(Vector3.Distance(this.transform.position, targetPos) > 0.05f)
		{
			// Constant-speed step; the 0.05 stop distance must exceed speed times a frame's delta
			// time, or it overshoots back and forth.
			this.transform.position = this.transform.position + (targetPos - this.transform.position).normalized * speed * Time.deltaTime;
			yield return null;
		}

		this.transform.position = targetPos;
	}

	public virtual void Update()
	{
		// A click anywhere outside the grid closes it.
		if(inView && Input.GetMouseButtonDown(0) && !this.guiTexture.HitTest(Input.mousePosition))
			MoveOutOfView();
	}
}
