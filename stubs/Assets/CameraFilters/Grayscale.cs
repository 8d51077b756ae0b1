// Stand-in for a static grayscale filter of the third-party camera filter asset (no image work).
using UnityEngine;

namespace CameraFilters
{
    public class Grayscale : MonoBehaviour
    {
        public float amount = 1f;
    }
}
