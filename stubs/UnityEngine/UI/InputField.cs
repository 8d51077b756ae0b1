// Stand-in for Unity's UnityEngine.UI.InputField: the text and its events, no caret or drawing.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, IDeselectHandler
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        private string m_Text = string.Empty;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        public int selectionAnchorPosition { get; set; }
        public int selectionFocusPosition { get; set; }

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (m_Text == value)
                    return;
                m_Text = value;
                onValueChanged.Invoke(m_Text);
            }
        }

        // Focus is not modelled; the edit ends when the field is deselected.
        public void ActivateInputField() { }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            onEndEdit.Invoke(m_Text);
        }
    }
}
