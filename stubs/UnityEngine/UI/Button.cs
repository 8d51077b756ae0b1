// Stand-in for Unity's UnityEngine.UI.Button.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>
        /// Any pointer button clicks here; Unity's Button answers left clicks only.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
                return;
            onClick.Invoke();
        }
    }
}
