// Stand-in for Unity's player loop: the scene's objects, messages in Unity's order (Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit), coroutines, Invoke, Destroy
// at the end of the frame, scene loading. The player and the tests drive it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly List<Transform> s_Roots = new List<Transform>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at)> s_Invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Object> s_Destroys = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static string s_PendingScene;
        static AsyncOperation s_PendingOperation;
        static bool s_QuitRequested, s_QuitCancelled;
        static bool s_InEndOfFrame;

        /// <summary>The scene that is loaded, as SceneManager names it.</summary>
        public static string ActiveScene { get; private set; } = "";
        /// <summary>True once Application.Quit went through (no handler cancelled it).</summary>
        public static bool HasQuit { get; private set; }
        /// <summary>Seconds that each frame advances Time.time when captureFramerate is 0; null for real time.</summary>
        public static float? FrameStep { get; set; }
        /// <summary>Work that the player wants done at the end of a frame (screenshots).</summary>
        internal static event Action EndOfFrame;

        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

        /// <summary>Destroys everything and forgets time, quit and loaded assets (a new run).</summary>
        public static void Reset()
        {
            foreach (var t in s_Roots.ToArray()) DestroyNow(t.gameObject);
            s_Roots.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_Destroys.Clear();
            s_PendingScene = null; s_PendingOperation = null;
            s_QuitRequested = s_QuitCancelled = HasQuit = false;
            ActiveScene = "";
            Resources.Clear();
            Time.Reset();
        }

        /// <summary>Unloads the scene and builds the named one at once.</summary>
        public static void LoadScene(string name)
        {
            if (!s_Scenes.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            foreach (var t in s_Roots.ToArray()) DestroyNow(t.gameObject);
            ActiveScene = name;
            build();
        }

        internal static AsyncOperation RequestScene(string name)
        {
            if (!s_Scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return new AsyncOperation { isDone = true }; }
            s_PendingScene = name;
            s_PendingOperation = new AsyncOperation { progress = 0.9f };
            return s_PendingOperation;
        }

        /// <summary>The user resizes the window or switches full screen: the window manager sets Screen's size and mode (no SetResolution).</summary>
        public static void SetWindow(int width, int height, bool fullScreen) { Screen.width = width; Screen.height = height; Screen.fullScreen = fullScreen; }

        internal static void RequestQuit() { s_QuitRequested = true; }
        internal static void CancelQuit() { s_QuitCancelled = true; }

        /// <summary>True while a request is under way, a coroutine waits on a request or a scene load, or a scene load is pending.</summary>
        public static bool Busy
        {
            get { return s_PendingScene != null || WWW.InFlight || s_Coroutines.Exists(c => c.m_Waiting is AsyncOperation || (c.m_Stack.Count > 0 && c.m_Stack.Peek() is CustomYieldInstruction)); }
        }

        /// <summary>Runs frames until Time.time has advanced by the given seconds.</summary>
        public static void RunFor(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end && !HasQuit) RunFrame();
        }

        /// <summary>Runs one frame; the host's input (the user's action) runs before Update, as Unity's input does.</summary>
        public static void RunFrame(Action input = null)
        {
            Time.NextFrame(FrameStep);
            if (s_PendingScene != null)
            {
                var name = s_PendingScene; var op = s_PendingOperation;
                s_PendingScene = null; s_PendingOperation = null;
                LoadScene(name);
                if (op != null) { op.progress = 1f; op.isDone = true; }
            }
            foreach (var b in Behaviours().OfType<MonoBehaviour>())
                if (!b.m_Started && b.isActiveAndEnabled && b.m_Awoken && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    var r = Send(b, "Start");
                    if (r is IEnumerator e) b.StartCoroutine(e);
                }
            RunInvokes();
            input?.Invoke();
            foreach (var b in Behaviours()) if (b.isActiveAndEnabled && !b.m_Destroyed && (!(b is MonoBehaviour m) || m.m_Started)) Send(b, "Update");
            StepCoroutines(false);
            foreach (var b in Behaviours()) if (b.isActiveAndEnabled && !b.m_Destroyed && (!(b is MonoBehaviour m) || m.m_Started)) Send(b, "LateUpdate");
            s_InEndOfFrame = true;
            StepCoroutines(true);
            s_InEndOfFrame = false;
            EndOfFrame?.Invoke();
            // Queued destroys run only after the end-of-frame coroutines and EndOfFrame work, so
            // those still see the objects; Unity carries out Object.Destroy after the Update loop
            // but before rendering, so end-of-frame work there no longer finds them.
            foreach (var d in s_Destroys.ToArray()) { s_Destroys.Remove(d); DestroyNow(d); }
            if (s_QuitRequested)
            {
                s_QuitRequested = s_QuitCancelled = false;
                // Only OnApplicationQuit is sent, and the scene stays in place after HasQuit is
                // set; Unity then goes on to unload the scene, which sends OnDisable and OnDestroy
                // to its objects.
                foreach (var b in Behaviours()) if (b.isActiveAndEnabled) Send(b, "OnApplicationQuit");
                if (!s_QuitCancelled) HasQuit = true;
                s_QuitCancelled = false;
            }
        }

        // The renderer is a stand-in: the screen shows the main camera's background colour.
        internal static void CaptureScreenshot(string path, int superSize)
        {
            EndOfFrame += Capture;
            void Capture()
            {
                EndOfFrame -= Capture;
                var cam = Camera.main;
                var tex = new Texture2D(Screen.width * superSize, Screen.height * superSize, TextureFormat.RGB24, false);
                var pixels = new Color[tex.width * tex.height];
                for (int i = 0; i < pixels.Length; i++) pixels[i] = cam != null ? cam.backgroundColor : Color.black;
                tex.SetPixels(pixels);
                tex.Apply();
                try { System.IO.File.WriteAllBytes(path, tex.EncodeToPNG()); }
                catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException) { Debug.LogError("Failed to store screen shot (" + path + "): " + e.Message); }
            }
        }

        // ---- objects of the scene

        internal static void AddRoot(Transform t) { if (!t.gameObject.m_IsPrefab && !s_Roots.Contains(t)) s_Roots.Add(t); }
        internal static void RemoveRoot(Transform t) { s_Roots.Remove(t); }
        internal static List<Transform> RootList() { return s_Roots; }
        internal static IEnumerable<Transform> Roots() { return s_Roots.ToArray(); }

        /// <summary>Every GameObject of the scene in hierarchy order (depth first).</summary>
        public static IEnumerable<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (var r in s_Roots.ToArray()) Walk(r, list);
            return list;
        }
        static void Walk(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (var c in t.Children()) Walk(c, list);
        }

        static List<Behaviour> Behaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in SceneObjects()) if (go.activeInHierarchy) list.AddRange(go.m_Components.OfType<Behaviour>());
            return list;
        }

        // ---- messages

        internal static object Send(Component c, string message)
        {
            var m = Method(c.GetType(), message);
            if (m == null) return null;
            try { return m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        static MethodInfo Method(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            s_Methods[(type, name)] = m;
            return m;
        }

        internal static void Awaken(Component c)
        {
            if (!c.m_Awoken && !c.m_Destroyed)
            {
                c.m_Awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.m_Enabled && !b.m_Live && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_Live = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.m_Components.ToArray()) if (go.activeInHierarchy) Awaken(c);
            foreach (var child in go.transform.Children()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is Behaviour b && b.m_Live)
                {
                    b.m_Live = false;
                    Send(b, "OnDisable");
                    if (b is MonoBehaviour mb) StopCoroutine(mb, null);
                }
            foreach (var child in go.transform.Children()) Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_GameObject == null || !b.gameObject.activeInHierarchy) return;
            if (b.m_Enabled) Awaken(b);
            else if (b.m_Live) { b.m_Live = false; Send(b, "OnDisable"); }
        }

        // ---- destroy

        internal static void QueueDestroy(Object obj) { s_Destroys.Add(obj); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.Children()) DestroyNow(child.gameObject);
                if (go.activeInHierarchy) Deactivate(go);
                foreach (var c in go.m_Components.ToArray()) DestroyComponent(c);
                go.transform.Detach();
                go.m_Destroyed = true;
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.m_Live) { b.m_Live = false; Send(b, "OnDisable"); }
                DestroyComponent(c);
                c.gameObject?.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb) { StopCoroutine(mb, null); CancelInvoke(mb); }
            if (c.m_Awoken) Send(c, "OnDestroy");
            c.m_Destroyed = true;
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            if (owner.gameObject != null && !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                co.m_Done = true;
                return co;
            }
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, object which)
        {
            foreach (var co in s_Coroutines.ToArray())
                if (co.m_Owner == (object)owner && (which == null || which == co || which == co.m_Routine)) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            s_Coroutines.Remove(co);
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner is Object o && (o.m_Destroyed)) { Finish(co); continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            var w = co.m_Waiting;
            if (w is WaitForEndOfFrame) return endOfFrame && Time.frameCount >= co.m_WaitFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.frameCount > co.m_WaitFrame && Time.time >= co.m_WaitUntil;
            if (w is Coroutine c) return c.m_Done;
            if (w is AsyncOperation op) return op.isDone;
            return Time.frameCount > co.m_WaitFrame;
        }

        static void Advance(Coroutine co)
        {
            while (co.m_Stack.Count > 0)
            {
                var top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { co.m_Stack.Push(nested); continue; }
                // As in Unity, a yielded instruction is first checked on a later frame, even one that is already done.
                if (current is CustomYieldInstruction cy) { co.m_Stack.Push(cy); Wait(co, null); return; }
                Wait(co, current);
                return;
            }
            Finish(co);
        }

        static void Wait(Coroutine co, object what)
        {
            co.m_Waiting = what;
            co.m_WaitFrame = Time.frameCount;
            if (what is WaitForEndOfFrame && s_InEndOfFrame) co.m_WaitFrame = Time.frameCount + 1;
            if (what is WaitForSeconds ws) co.m_WaitUntil = Time.time + ws.m_Seconds;
        }

        // ---- Invoke

        internal static void Invoke(MonoBehaviour owner, string method, float time) { s_Invokes.Add((owner, method, Time.time + time)); }
        static void CancelInvoke(MonoBehaviour owner) { s_Invokes.RemoveAll(i => i.owner == (object)owner); }

        static void RunInvokes()
        {
            foreach (var i in s_Invokes.ToArray())
            {
                if (i.at > Time.time || !s_Invokes.Contains(i)) continue;
                s_Invokes.Remove(i);
                if (i.owner.m_Destroyed) continue;
                if (i.owner.isActiveAndEnabled || i.owner.gameObject == null) Send(i.owner, i.method);
            }
        }
    }
}
