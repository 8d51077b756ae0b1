// Stand-in for Unity's UnityEngine.Animator: keeps its parameters. It plays no clips; where a job
// needs what a clip does (an animation event, a panel shown), the scene code says which method runs
// for a trigger (OnTrigger) or a bool (OnBool, given the value), and the animator runs it in its
// next update.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        readonly Dictionary<string, List<Action>> m_TriggerActions = new Dictionary<string, List<Action>>();
        readonly List<Action> m_Pending = new List<Action>();
        readonly Dictionary<string, List<Action<bool>>> m_BoolActions = new Dictionary<string, List<Action<bool>>>();

        public void OnTrigger(string name, Action action)
        {
            if (!m_TriggerActions.TryGetValue(name, out var list)) m_TriggerActions[name] = list = new List<Action>();
            list.Add(action);
        }

        public void OnBool(string name, Action<bool> action)
        {
            if (!m_BoolActions.TryGetValue(name, out var list)) m_BoolActions[name] = list = new List<Action<bool>>();
            list.Add(action);
        }

        public void SetTrigger(string name)
        {
            m_Parameters[name] = true;
            if (m_TriggerActions.TryGetValue(name, out var list)) m_Pending.AddRange(list);
        }
        public void SetBool(string name, bool value)
        {
            m_Parameters[name] = value;
            if (m_BoolActions.TryGetValue(name, out var list)) foreach (var a in list) m_Pending.Add(() => a(value));
        }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }

        void Update()
        {
            var due = m_Pending.ToArray();
            m_Pending.Clear();
            foreach (var a in due)
            {
                foreach (var key in new List<string>(m_Parameters.Keys)) if (m_TriggerActions.ContainsKey(key)) m_Parameters[key] = false;
                a();
            }
        }
    }
}
