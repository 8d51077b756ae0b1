// Stand-in for a static colour tint filter of the third-party camera filter asset (no image work).
using UnityEngine;

namespace CameraFilters
{
    public enum TintBlendMode
    {
        Multiply,
        Screen,
        Overlay
    }

    public class ColorTint : MonoBehaviour
    {
        public Color tintColor = new Color(1f, 0.5f, 0f, 1f);
        public TintBlendMode blendMode = TintBlendMode.Multiply;
    }
}
