// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: the current selection only.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();
        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;

        /// <summary>
        /// Get only here; in Unity, current can also be set, which moves the given system to the
        /// front of the list.
        /// </summary>
        public static EventSystem current
        {
            get { return m_EventSystems.Count > 0 ? m_EventSystems[0] : null; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        protected virtual void OnEnable()
        {
            m_EventSystems.Add(this);
        }

        protected virtual void OnDisable()
        {
            m_EventSystems.Remove(this);
        }

        // As in Unity: the old selection gets OnDeselect, the new one OnSelect, on their enabled
        // handlers; a handler's exception is logged.
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            if (selected != m_CurrentSelected)
            {
                if (m_CurrentSelected != null)
                    foreach (IDeselectHandler handler in m_CurrentSelected.GetComponents<IDeselectHandler>())
                        if (ShouldSendTo(handler))
                            try { handler.OnDeselect(pointer); } catch (Exception e) { Debug.LogException(e); }
                m_CurrentSelected = selected;
                if (m_CurrentSelected != null)
                    foreach (ISelectHandler handler in m_CurrentSelected.GetComponents<ISelectHandler>())
                        if (ShouldSendTo(handler))
                            try { handler.OnSelect(pointer); } catch (Exception e) { Debug.LogException(e); }
            }
            m_SelectionGuard = false;
        }

        private static bool ShouldSendTo(object handler)
        {
            var behaviour = handler as Behaviour;
            return behaviour == null || behaviour.isActiveAndEnabled;
        }
    }
}
