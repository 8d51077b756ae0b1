/*
 * On Start, sets the window title to the product name, a space, and the serialized version string.
 */
using UnityEngine;

public class WindowTitleSet : MonoBehaviour
{
    [SerializeField]
    private string version = "v1.001";

	private void Start ()
	{
	    WindowTitle.SetTitle(Application.productName + " " + version);
	}
}
