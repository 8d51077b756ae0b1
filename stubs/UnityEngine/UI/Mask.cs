// Stand-in for Unity's UnityEngine.UI.Mask (nothing is clipped).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Mask : UIBehaviour { }
}
