/*
 * Runs the deletion of one save slot in the menu, acting on its parent object, whose name is the
 * slot number. Releasing the mouse starts a wiggle of the parent and disables the colliders of
 * every slot, of the sortingOrder-3 children of slots numbered above 7, of the page dots other
 * than "w", and of the menu background. It then passes the slot name to saveSlotDeleter and starts
 * that object's expander coroutine. stopwiggle, given isOk, puts the rotation back and clears the
 * slot's saved flag when isOk is true. It re-enables colliders only for slots still marked saved
 * and regenerates menu images through GenImg. The help, review and contact flags stay false from
 * mouse down until stopwiggle.
 */
using System;
using UnityEngine;

[Serializable]
public class DeleteSlot : MonoBehaviour
{
	private ManageUiMenu menuGen;

	private bool wiggler;

	/// <summary>
	/// Parent's Euler angles taken in Start; the wiggle overwrites only z.
	/// </summary>
	private Vector3 rotationHolder;

	private Vector3 duprotationHolder;

	private float startTime;

	private float duration;

	private GameObject sl;

	private GameObject dot;

	private saveSlotDeleter dbox;

	private GameObject bg;

	/// <summary>
	/// Phase of the wiggle, kept in the range 0 to 2π.
	/// </summary>
	private float t;

	private Quaternion storeRotation;

	private SendToReview rev;

	private SendToContact con;

	private helpcard help;

	private GameObject autoSave;

	private GameObject arm;

	public DeleteSlot()
	{
		duration = 2f;
	}

	public virtual void Start()
	{
		help = (helpcard)GameObject.FindGameObjectWithTag("menuHelp").GetComponent(typeof(helpcard));
		rev = (SendToReview)GameObject.FindGameObjectWithTag("review").GetComponent(typeof(SendToReview));
		con = (SendToContact)GameObject.FindGameObjectWithTag("contact").GetComponent(typeof(SendToContact));
		menuGen = (ManageUiMenu)GameObject.FindGameObjectWithTag("menuglobal").GetComponent(typeof(ManageUiMenu));
		rotationHolder = transform.parent.transform.rotation.eulerAngles;
		duprotationHolder = rotationHolder;
		sl = GameObject.FindGameObjectWithTag("MenuSlots");
		dot = GameObject.FindGameObjectWithTag("dots");
		dbox = (saveSlotDeleter)GameObject.FindGameObjectWithTag("deleteBox").GetComponent(typeof(saveSlotDeleter));
		bg = GameObject.FindGameObjectWithTag("MenuBg");
		autoSave = GameObject.FindGameObjectWithTag("extraautosave");
		arm = GameObject.FindGameObjectWithTag("armor");
	}

	public virtual void Update()
	{
		if (wiggler && !menuGen.glbalWiggleCtrl)
		{
			// The z angle is sin(50t)·4, so it swings within ±4 degrees. For example, t = 0.01
			// gives sin(0.5)·4 ≈ 1.92 degrees.
			t = (t + Time.deltaTime) % (2f * Mathf.PI);
			rotationHolder.z = Mathf.Sin(t * 50f) * 4f;
			transform.parent.transform.rotation = Quaternion.Euler(rotationHolder);
		}
		// While the menu's global wiggle control is on, the parent is held level. wiggler stays
		// true, so the wiggle resumes once the control clears.
		if (menuGen.glbalWiggleCtrl && wiggler)
		{
			transform.parent.transform.rotation = Quaternion.identity;
		}
	}

	public virtual void OnMouseDown()
	{
		((BoxCollider)bg.GetComponent(typeof(BoxCollider))).enabled = false;
		help.isHelp = false;
		rev.isReview = false;
		con.isContact = false;
	}

	public virtual void OnMouseUp()
	{
		startTime = Time.time;
		// Captured before wiggler is set, so this is the rotation from before the wiggle, which
		// stopwiggle restores.
		storeRotation = transform.parent.transform.rotation;
		wiggler = true;
		((MenuSlotModel1)autoSave.GetComponent(typeof(MenuSlotModel1))).isDeActive = true;
		int i = 0;
		for (; i < sl.transform.childCount; i++)
		{
			((BoxCollider)sl.transform.GetChild(i).GetComponent(typeof(BoxCollider))).enabled = false;
			// Every slot child's name must parse as an integer, or int.Parse throws. Slots
			// numbered 8 and up also have their sortingOrder-3 children made unclickable.
			if (int.Parse(sl.transform.GetChild(i).name) > 7)
			{
				for (int j = 0; j < sl.transform.GetChild(i).transform.childCount; j++)
				{
					// Every child of such a slot needs a SpriteRenderer; otherwise GetComponent
					// returns null and reading sortingOrder throws.
					if (((SpriteRenderer)sl.transform.GetChild(i).GetChild(j).GetComponent(typeof(SpriteRenderer))).sortingOrder == 3)
					{
						((BoxCollider)sl.transform.GetChild(i).GetChild(j).GetComponent(typeof(BoxCollider))).enabled = false;
					}
				}
			}
		}
		i = 0;
		for (; i < dot.transform.childCount; i++)
		{
			// The dot named "w" is skipped; DotManager.GenDot adds no BoxCollider to it.
			if (dot.transform.GetChild(i).name != "w")
			{
				((BoxCollider)dot.transform.GetChild(i).GetComponent(typeof(BoxCollider))).enabled = false;
			}
		}
		// The parent's name is the slot number string, which identifies the slot to delete.
		dbox.setCaller(transform.parent.name);
		StartCoroutine(dbox.expander());
	}

	public virtual void stopwiggle(bool isOk)
	{
		wiggler = false;
		String hold = null;
		transform.parent.transform.rotation = storeRotation;
		if (isOk)
		{
			// The key is the slot name plus "SlotSaved": slot "3" clears "3SlotSaved".
			hold = transform.parent.name + "SlotSaved";
			PlayerPrefsX.SetBool(hold, false);
		}
		((MenuSlotModel1)autoSave.GetComponent(typeof(MenuSlotModel1))).isDeActive = false;
		int i = 0;
		for (; i < sl.transform.childCount; i++)
		{
			// Empty slots, including one just deleted, keep their colliders disabled, so they
			// cannot be selected.
			hold = sl.transform.GetChild(i).name + "SlotSaved";
			if (PlayerPrefsX.GetBool(hold))
			{
				((BoxCollider)sl.transform.GetChild(i).GetComponent(typeof(BoxCollider))).enabled = true;
				if (int.Parse(sl.transform.GetChild(i).name) > 7)
				{
					for (int j = 0; j < sl.transform.GetChild(i).transform.childCount; j++)
					{
						if (((SpriteRenderer)sl.transform.GetChild(i).GetChild(j).GetComponent(typeof(SpriteRenderer))).sortingOrder == 3)
						{
							((BoxCollider)sl.transform.GetChild(i).GetChild(j).GetComponent(typeof(BoxCollider))).enabled = true;
						}
					}
				}
			}
		}
		i = 0;
		for (; i < dot.transform.childCount; i++)
		{
			if (dot.transform.GetChild(i).name != "w")
			{
				((BoxCollider)dot.transform.GetChild(i).GetComponent(typeof(BoxCollider))).enabled = true;
			}
		}
		((BoxCollider)bg.GetComponent(typeof(BoxCollider))).enabled = true;
		if (isOk)
		{
			// Menu images are rebuilt only when a slot was actually cleared.
			StartCoroutine(menuGen.GenImg());
		}
		help.isHelp = true;
		rev.isReview = true;
		con.isContact = true;
	}
}
