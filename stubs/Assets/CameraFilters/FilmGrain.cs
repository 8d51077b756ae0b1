// Stand-in for an animated film grain filter of the third-party camera filter asset (no image work).
using UnityEngine;

namespace CameraFilters
{
    public class FilmGrain : MonoBehaviour
    {
        public float intensity = 0.5f;
        public int grainSize = 2;
        public bool monochrome = true;
    }
}
