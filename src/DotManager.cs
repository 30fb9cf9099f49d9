/*
 * Builds and positions the page-indicator dots of the menu. GenDot creates one translucent dot per
 * page, named "1" up to MaxPageNum, plus a white dot named "w". ScaleDot sizes the dots from the
 * screen's world extent and spaces the numbered dots in a centred row near the bottom. It records
 * the first and last dot's x in spos and fpos, sets the step ratio in incrementor, parks "w" on
 * the first dot and stretches the "smallarmor" collider along the row. moveDot slides "w" in step
 * with the "MenuSlots" x position, clamped between spos and fpos. Calls therefore go GenDot, then
 * ScaleDot, then moveDot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DotManager : MonoBehaviour
{
	private bool isScal;

	private List<GameObject> dotList;

	private GameObject whiteDot;

	private GameObject pages;

	private int numPage;

	private float incrementor;

	private float spos;

	private float fpos;

	public DotManager()
	{
		isScal = true;
		dotList = new List<GameObject>();
	}

	public virtual void Start()
	{
		pages = GameObject.FindGameObjectWithTag("MenuSlots");
	}

	public virtual void Update()
	{
	}

	public virtual void ScaleDot()
	{
		float startPoint;
		float pageCount = numPage;
		// World position of the top-right screen corner. x and y are used as half-extents; the
		// armor collider's full width is 2 · screenRatio.x.
		Vector3 screenRatio = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
		float yHold;
		Vector3 position;
		int i = 0;
		for (; i < transform.childCount; i++)
		{
			// Each dot is scaled to 10% of screenRatio.y and placed at 92% of it below zero.
			transform.GetChild(i).transform.localScale = new Vector3(0.1f * screenRatio.y, 0.1f * screenRatio.y, 0f);
			yHold = -(0.92f * screenRatio.y);
			position = transform.GetChild(i).transform.position;
			position.y = yHold;
			transform.GetChild(i).transform.position = position;
		}
		// Offset that centres the row. With 3 pages, dot width 1 and screenRatio.x 5: (3 +
		// 2.9·0.05)·0.5 = 1.5725, so startPoint = -1.5725 + 0.5 = -1.0725. GetChild(0) needs at
		// least one child, and GenDot always adds "w".
		startPoint = -((transform.GetChild(0).renderer.bounds.size.x * pageCount + (pageCount - 0.1f) * (0.01f * screenRatio.x)) * 0.5f) + transform.GetChild(0).renderer.bounds.size.x * 0.5f;
		i = 0;
		for (; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).name != "w")
			{
				position = transform.GetChild(i).transform.position;
				// Dot n sits at startPoint + (n−1)·step, where step is 0.12·screenRatio.x plus the
				// dot width. Using the numbers above, step = 1.6, so the dots land at -1.0725,
				// 0.5275 and 2.1275.
				position.x = startPoint + (int.Parse(transform.GetChild(i).name) - 1) * (0.12f * screenRatio.x + transform.GetChild(0).renderer.bounds.size.x);
				transform.GetChild(i).transform.position = position;
				if (int.Parse(transform.GetChild(i).name) == 1)
				{
					spos = transform.GetChild(i).transform.position.x;
				}
				if (int.Parse(transform.GetChild(i).name) == numPage)
				{
					fpos = transform.GetChild(i).transform.position.x;
				}
			}
		}
		// Step divided by the screen width: 1.6 / 10 = 0.16. moveDot then advances "w" one full
		// step for every screen width the pages move left.
		incrementor = (0.12f * screenRatio.x + transform.GetChild(0).renderer.bounds.size.x) / (2f * screenRatio.x);
		i = 0;
		for (; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).name == "w")
			{
				position = transform.GetChild(i).transform.position;
				position.x = spos;
				transform.GetChild(i).transform.position = position;
			}
		}
		float dotY = transform.GetChild(0).transform.position.y;
		Vector3 armorPosition = GameObject.FindGameObjectWithTag("smallarmor").transform.position;
		armorPosition.y = dotY;
		GameObject.FindGameObjectWithTag("smallarmor").transform.position = armorPosition;
		Vector3 armorSize = ((BoxCollider)GameObject.FindGameObjectWithTag("smallarmor").GetComponent(typeof(BoxCollider))).size;
		armorSize.z = 0.2f;
		((BoxCollider)GameObject.FindGameObjectWithTag("smallarmor").GetComponent(typeof(BoxCollider))).size = armorSize;
		// The collider is made 1.2 times the dot height, 0.2 deep and the full screen width.
		float armorHeight = 1.2f * ((SpriteRenderer)transform.GetChild(0).GetComponent(typeof(SpriteRenderer))).renderer.bounds.size.y;
		armorSize = ((BoxCollider)GameObject.FindGameObjectWithTag("smallarmor").GetComponent(typeof(BoxCollider))).size;
		armorSize.y = armorHeight;
		((BoxCollider)GameObject.FindGameObjectWithTag("smallarmor").GetComponent(typeof(BoxCollider))).size = armorSize;
		armorSize = ((BoxCollider)GameObject.FindGameObjectWithTag("smallarmor").GetComponent(typeof(BoxCollider))).size;
		armorSize.x = 2f * screenRatio.x;
		((BoxCollider)GameObject.FindGameObjectWithTag("smallarmor").GetComponent(typeof(BoxCollider))).size = armorSize;
	}

	public virtual void GenDot()
	{
		Sprite img = null;
		numPage = PlayerPrefs.GetInt("MaxPageNum");
		for (int i = 0; i < PlayerPrefs.GetInt("MaxPageNum"); i++)
		{
			String label = (i + 1).ToString();
			dotList.Add(new GameObject());
			dotList[i].name = label;
			dotList[i].AddComponent(typeof(SpriteRenderer));
			img = (Sprite)Resources.Load("Transluscent_Circle", typeof(Sprite));
			((SpriteRenderer)dotList[i].GetComponent(typeof(SpriteRenderer))).sprite = img;
			((SpriteRenderer)dotList[i].GetComponent(typeof(SpriteRenderer))).sortingLayerID = 3;
			((SpriteRenderer)dotList[i].GetComponent(typeof(SpriteRenderer))).sortingOrder = 1;
			dotList[i].AddComponent(typeof(BoxCollider));
			dotList[i].AddComponent(typeof(pagenav));
			dotList[i].transform.parent = transform;
		}
		whiteDot = new GameObject();
		whiteDot.name = "w";
		whiteDot.AddComponent(typeof(SpriteRenderer));
		img = (Sprite)Resources.Load("White_Circle", typeof(Sprite));
		((SpriteRenderer)whiteDot.GetComponent(typeof(SpriteRenderer))).sprite = img;
		((SpriteRenderer)whiteDot.GetComponent(typeof(SpriteRenderer))).sortingLayerID = 3;
		((SpriteRenderer)whiteDot.GetComponent(typeof(SpriteRenderer))).sortingOrder = 2;
		whiteDot.transform.parent = transform;
	}

	public virtual void moveDot()
	{
		// With spos -1.0725 and pages at x = -10: -1.0725 + 0.16·10 = 0.5275, which is dot 2.
		// Results outside the range spos to fpos are clamped to the end dots.
		float moveTo = spos - incrementor * pages.transform.position.x;
		Vector3 position = whiteDot.transform.position;
		position.x = moveTo;
		whiteDot.transform.position = position;
		if (!(whiteDot.transform.position.x >= spos))
		{
			position = whiteDot.transform.position;
			position.x = spos;
			whiteDot.transform.position = position;
		}
		if (!(whiteDot.transform.position.x <= fpos))
		{
			position = whiteDot.transform.position;
			position.x = fpos;
			whiteDot.transform.position = position;
		}
	}
}
