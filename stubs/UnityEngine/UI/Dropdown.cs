// Stand-in for Unity's UnityEngine.UI.Dropdown: options, value and caption, no popup list.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        private List<OptionData> m_Options = new List<OptionData>();
        private int m_Value;

        public Text captionText { get; set; }

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; RefreshShownValue(); }
        }

        // Clamped to the options; listeners hear only a change.
        public int value
        {
            get { return m_Value; }
            set
            {
                if (options.Count == 0)
                    return;
                int newValue = Mathf.Clamp(value, 0, options.Count - 1);
                // The clamped value is compared here, so a value that clamps to the current one
                // sends nothing; Unity compares the raw value first and still notifies after
                // clamping.
                if (newValue == m_Value)
                    return;
                m_Value = newValue;
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        private void RefreshShownValue()
        {
            if (captionText != null)
                captionText.text = options.Count > 0 ? options[Mathf.Clamp(m_Value, 0, options.Count - 1)].text : "";
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
                m_Options.Add(new OptionData(option));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }
    }
}
