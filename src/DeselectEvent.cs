using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Passes on the deselection of its GameObject, for example an input field losing focus.
/// </summary>
public class DeselectEvent : MonoBehaviour, IDeselectHandler
{
    [System.Serializable]
    public class DeselectBaseEvent : UnityEvent<BaseEventData> { }

    public DeselectBaseEvent onDeselect = new DeselectBaseEvent();

    public void OnDeselect(BaseEventData eventData)
    {
        onDeselect.Invoke(eventData);
    }
}
