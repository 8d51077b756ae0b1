using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Passes on the selection of its GameObject, for example an input field getting focus.
/// </summary>
public class SelectEvent : MonoBehaviour, ISelectHandler
{
    [System.Serializable]
    public class SelectBaseEvent : UnityEvent<BaseEventData> { }

    public SelectBaseEvent onSelect = new SelectBaseEvent();

    public void OnSelect(BaseEventData eventData)
    {
        onSelect.Invoke(eventData);
    }
}
