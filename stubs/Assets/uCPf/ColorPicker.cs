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

        /// <summary>Raised with the colour the user picks.</summary>
        public ColorEvent OnChange = new ColorEvent();

        /// <summary>
        /// The picker's current colour. Setting it from code does not raise OnChange; a pick does
        /// (set hsv, then OnChange.Invoke).
        /// </summary>
        public Color hsv { get; set; }

        /// <summary>Redraws the picker from hsv; there is nothing to redraw here.</summary>
        public void UpdateUI() { }
    }
}
