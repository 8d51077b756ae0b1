// Temporary skeleton of the core types (being written by the core owner).
namespace UnityEngine
{
    public class Object { public string name { get; set; } public static implicit operator bool(Object o) => !ReferenceEquals(o, null); }
    public class Component : Object { public GameObject gameObject { get; internal set; } public Transform transform => gameObject.transform; public T GetComponent<T>() => default; }
    public class Behaviour : Component { public bool enabled { get; set; } = true; }
    public class MonoBehaviour : Behaviour { }
    public class Transform : Component { }
    public class RectTransform : Transform { }
    public sealed class GameObject : Object { public Transform transform { get; } public bool activeInHierarchy => true; public T GetComponent<T>() => default; public T AddComponent<T>() where T : Component => default; }
    public class ScriptableObject : Object { }
    public class YieldInstruction { }
    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } public float progress { get; internal set; } }
    public static class Application { public static string dataPath => ""; public static string persistentDataPath => ""; public static string streamingAssetsPath => ""; }
    public static class Debug { public static void Log(object m) { } public static void LogError(object m) { } public static void LogWarning(object m) { } }
}
namespace UnityEngine.UI { class _X{} }
namespace UnityEngine.Events { class _X{} }
namespace UnityEngine.EventSystems { class _X{} }
namespace UnityEngine.SceneManagement { class _X{} }
namespace UnityEngine.Networking { class _X{} }
namespace UnityEngine.Serialization { class _X{} }
