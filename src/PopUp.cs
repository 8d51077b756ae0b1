using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Needs an Animator on the same object, fetched in Start; showing it before Start runs throws.
/// </summary>
public class PopUp : MonoBehaviour
{
    public GameObject SelectObject;

    private Animator _anim;
    /// <summary>
    /// Cleared when the popup hides, so a pending timed hide is dropped after a click.
    /// </summary>
    private Coroutine _hideAfter;

    void Start()
    {
        Initialize();
    }

    public void ShowPopUpForSeconds(float seconds)
    {
        _anim.SetTrigger("Enter");
        // A second show replaces the handle, so the earlier timer still fires and hides the popup.
        _hideAfter = StartCoroutine(HidePopUpAfterDelay(seconds));
    }

    public void PopUpClick()
    {
        HidePopUp();

        if (SelectObject != null)
        {
            EventSystem.current.SetSelectedGameObject(SelectObject, new BaseEventData(EventSystem.current));
        }
    }

    void HidePopUp()
    {
        _anim.SetTrigger("Hide");
        _hideAfter = null;
    }

    void Initialize()
    {
        _anim = GetComponent<Animator>();
    }

    IEnumerator HidePopUpAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (_hideAfter != null)
        {
            HidePopUp();
        }
    }
}
