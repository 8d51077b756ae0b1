using UnityEngine;

/// <summary>
/// Scene component that GameController holds a reference to; nothing calls a member of it.
/// </summary>
public class ZDimColor : MonoBehaviour
{
}
