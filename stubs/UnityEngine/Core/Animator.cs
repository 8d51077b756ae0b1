// Stand-in for Unity's UnityEngine.Animator: keeps its parameters. It plays no clips; where a job
// needs what a clip does (an animation event, a panel shown), the scene code says which method runs
// for a trigger or a bool (OnTrigger, OnBool), and the animator runs it in its next update.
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
        readonly Dictionary<string, List<Action<bool>>> m_BoolActions = new Dictionary<string, List<Action<bool>>>();
        readonly List<Action> m_Pending = new List<Action>();

        public void OnTrigger(string name, Action action) { Add(m_TriggerActions, name, action); }
        public void OnBool(string name, Action<bool> action) { Add(m_BoolActions, name, action); }
        static void Add<T>(Dictionary<string, List<T>> map, string name, T action)
        {
            if (!map.TryGetValue(name, out var list)) map[name] = list = new List<T>();
            list.Add(action);
        }

        public void SetTrigger(string name)
        {
            m_Parameters[name] = true;
            if (m_TriggerActions.TryGetValue(name, out var list)) m_Pending.AddRange(list);
        }
        public void ResetTrigger(string name) { m_Parameters[name] = false; }
        public void SetBool(string name, bool value)
        {
            m_Parameters[name] = value;
            if (m_BoolActions.TryGetValue(name, out var list)) foreach (var a in list) m_Pending.Add(() => a(value));
        }
        public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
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
