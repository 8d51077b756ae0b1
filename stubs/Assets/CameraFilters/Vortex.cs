// Stand-in for an animated vortex filter (a Pro filter) of the third-party camera filter asset (no image work).
using UnityEngine;

namespace CameraFilters
{
    public class Vortex : MonoBehaviour
    {
        public Vector2 center = new Vector2(0.5f, 0.5f);
        public float angle = 90f;
    }
}
