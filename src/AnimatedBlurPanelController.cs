/*
 * Binds five input fields, for blur timing settings and a count, to outside code. Each
 * Set...ChangingAction method registers a handler on its field's onEndEdit event, and SetValues
 * writes current values back into the fields as text. Every method skips a field left unassigned
 * in the Inspector, so a panel can show only some of the fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AnimatedBlurPanelController : MonoBehaviour
{
    public InputField blurBeginTimeField;
    public InputField blurTimeField;
    public InputField blurDurationField;
    public InputField clearTimeField;
    public InputField countField;

    /// <summary>
    /// AddListener adds rather than replaces, so calling this twice runs the handler twice per
    /// edit. The handler gets the raw field text, so parsing is up to the caller.
    /// </summary>
    public void SetBlurBeginTimeChangingAction(UnityAction<string> action)
    {
        if (blurBeginTimeField != null)
        {
            blurBeginTimeField.onEndEdit.AddListener(action);
        }
    }

    public void SetBlurTimeChangingAction(UnityAction<string> action)
    {
        if (blurTimeField != null)
        {
            blurTimeField.onEndEdit.AddListener(action);
        }
    }

    public void SetBlurDurationChangingAction(UnityAction<string> action)
    {
        if (blurDurationField != null)
        {
            blurDurationField.onEndEdit.AddListener(action);
        }
    }

    public void SetClearTimeChangingAction(UnityAction<string> action)
    {
        if (clearTimeField != null)
        {
            clearTimeField.onEndEdit.AddListener(action);
        }
    }

    public void SetCountChangingAction(UnityAction<string> action)
    {
        if (countField != null)
        {
            countField.onEndEdit.AddListener(action);
        }
    }

    /// <summary>
    /// Values are formatted with ToString, which uses the current culture, so a float such as 0.5
    /// may appear with a comma as its decimal separator.
    /// </summary>
    public void SetValues(float blurBeginTime, float blurTime, float blurDuration, float clearTime, uint count)
    {
        if (blurBeginTimeField != null)
        {
            blurBeginTimeField.text = blurBeginTime.ToString();
        }
        if (blurTimeField != null)
        {
            blurTimeField.text = blurTime.ToString();
        }
        if (blurDurationField != null)
        {
            blurDurationField.text = blurDuration.ToString();
        }
        if (clearTimeField != null)
        {
            clearTimeField.text = clearTime.ToString();
        }
        if (countField != null)
        {
            countField.text = count.ToString();
        }
    }
}
