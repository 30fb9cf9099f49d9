using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// Back-key handler; Update does nothing, so the back key has no effect here.
/// </summary>
[Serializable]
public class ExitAppBackKey : MonoBehaviour
{
	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
