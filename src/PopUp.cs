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
    /// The pending timed hide; stopped by a click or a new show, and cleared when the popup hides.
    /// </summary>
    private Coroutine _hideAfter;

    void Start()
    {
        Initialize();
    }

    public void ShowPopUpForSeconds(float seconds)
    {
        _anim.SetTrigger("Enter");
        // An earlier timer is stopped, so only the last show's timer hides the popup.
        if (_hideAfter != null)
        {
            StopCoroutine(_hideAfter);
        }
        _hideAfter = StartCoroutine(HidePopUpAfterDelay(seconds));
    }

    public void PopUpClick()
    {
        if (_hideAfter != null)
        {
            StopCoroutine(_hideAfter);
        }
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
