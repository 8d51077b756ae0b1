using UnityEngine;

/// <summary>
/// The layout that holds the animation tiles; the tiles are its children.
/// </summary>
public class UIAnimSpawner : MonoBehaviour
{
    /// <summary>
    /// The tiles go away at the end of the frame, as Destroy does.
    /// </summary>
    public void ClearAllAnimations()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void AddAnim(GameObject anim)
    {
        anim.transform.SetParent(transform, false);
    }
}
