// Stand-in for Unity's UnityEngine.UI.ScrollRect: plain state, no scrolling maths.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public float scrollSensitivity { get; set; } = 1f;
        public float verticalNormalizedPosition { get; set; }

        public virtual void Rebuild(CanvasUpdate executing) { }
    }
}
