// Stand-in for Unity's UnityEngine.MonoBehaviour: coroutines and Invoke over the engine loop.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutine(this, routine); }

        public void Invoke(string methodName, float time) { EngineLoop.Invoke(this, methodName, time); }
    }
}
