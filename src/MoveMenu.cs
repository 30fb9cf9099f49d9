using UnityEngine;
using System;

/// <summary>
/// Has no members; it adds no behaviour.
/// </summary>
[Serializable]
public class MoveMenu : MonoBehaviour
{
}
