// Stand-in for the uCPf colour picker asset's uCPf.ColorPicker component (no picker UI).
using System;
using UnityEngine;
using UnityEngine.Events;

namespace uCPf
{
    public class ColorPicker : MonoBehaviour
    {
        [Serializable]
        public class ColorEvent : UnityEvent<Color> { }

        /// <summary>Raised with the colour at each change of it.</summary>
        public ColorEvent OnChange = new ColorEvent();

        private Color m_Hsv;

        /// <summary>
        /// The picker's current colour. Each change of it is reported through OnChange, whether it
        /// is set from code (a typed hex, a field opening the picker) or picked.
        /// </summary>
        public Color hsv
        {
            get { return m_Hsv; }
            set
            {
                if (m_Hsv == value)
                    return;
                m_Hsv = value;
                OnChange.Invoke(m_Hsv);
            }
        }

        /// <summary>Redraws the picker from hsv; there is nothing to redraw here.</summary>
        public void UpdateUI() { }
    }
}
