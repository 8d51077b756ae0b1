using UnityEngine;

/// <summary>
/// Scene component that AnimationMain holds a reference to; nothing calls a member of it.
/// </summary>
public class SceneSettings : MonoBehaviour
{
}
