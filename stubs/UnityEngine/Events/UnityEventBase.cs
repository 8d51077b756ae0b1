// Stand-in for Unity's UnityEngine.Events.UnityEventBase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // Persistent listeners are the ones the inspector wires (scene code adds them); runtime
        // listeners come from AddListener.
        private List<Delegate> m_PersistentCalls = new List<Delegate>();
        private List<UnityEventCallState> m_PersistentStates = new List<UnityEventCallState>();
        private List<Delegate> m_Calls = new List<Delegate>();

        public int GetPersistentEventCount()
        {
            return m_PersistentCalls.Count;
        }

        public void SetPersistentListenerState(int index, UnityEventCallState state)
        {
            m_PersistentStates[index] = state;
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        protected void AddPersistentCall(Delegate call)
        {
            m_PersistentCalls.Add(call);
            m_PersistentStates.Add(UnityEventCallState.RuntimeOnly);
        }

        protected void AddCall(Delegate call)
        {
            m_Calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            m_Calls.RemoveAll(c => c.Equals(call));
        }

        // The listeners to call now, copied so that listeners may add or remove listeners.
        protected List<Delegate> PrepareInvoke()
        {
            var calls = new List<Delegate>();
            for (int i = 0; i < m_PersistentCalls.Count; i++)
                if (m_PersistentStates[i] != UnityEventCallState.Off)
                    calls.Add(m_PersistentCalls[i]);
            calls.AddRange(m_Calls);
            return calls;
        }

        // For Instantiate: a copy whose persistent listeners point into the clone. Runtime
        // listeners are not serialized in Unity, so a clone starts without them.
        internal UnityEventBase CloneRemapped(Func<object, object> remap)
        {
            var clone = (UnityEventBase)MemberwiseClone();
            clone.m_PersistentCalls = m_PersistentCalls.ConvertAll(d =>
            {
                object target = remap(d.Target);
                return ReferenceEquals(target, d.Target) ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method);
            });
            clone.m_PersistentStates = new List<UnityEventCallState>(m_PersistentStates);
            clone.m_Calls = new List<Delegate>();
            return clone;
        }
    }
}
