// Stand-in for Unity's UnityEngine.UI.Selectable.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>
        /// CanvasGroups are ignored here; Unity's also checks them.
        /// </summary>
        public virtual bool IsInteractable()
        {
            return interactable;
        }
    }
}
