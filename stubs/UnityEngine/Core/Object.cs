// Stand-in for Unity's UnityEngine.Object: names, instance ids, Destroy, Instantiate (clones a
// hierarchy and remaps the references inside it, as Unity does for prefabs), Find*.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId = 1;
        readonly int m_InstanceID = s_NextId++;
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }
        public int GetInstanceID() { return m_InstanceID; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return m_InstanceID; }
        public override bool Equals(object other)
        {
            if (ReferenceEquals(this, other)) return true;
            return other == null && m_Destroyed;
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static bool operator ==(Object x, Object y)
        {
            if (IsNull(x) || IsNull(y)) return IsNull(x) && IsNull(y);
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { if (!IsNull(obj)) EngineLoop.QueueDestroy(obj); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineLoop.DestroyNow(obj); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.m_Components.Where(type.IsInstanceOfType));
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = (T)Instantiate(original, null, false);
            var t = (clone as GameObject)?.transform ?? (clone as Component)?.transform;
            // Position and rotation are set only after the inner call has activated the clone.
            // Unity places the clone before it becomes active, so its Awake and OnEnable already
            // see the new position and rotation.
            if (t != null) { t.position = position; t.rotation = rotation; }
            return clone;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (original is Material material) return new Material(material) { name = material.name + "(Clone)" };
            if (go == null)
            {
                // This is a shallow copy, so the copy shares the original's lists, arrays and
                // nested class instances. Unity's Instantiate of a ScriptableObject copies the
                // serialized data, so the copy gets its own lists and arrays.
                var copy = (Object)original.MemberwiseClone();
                copy.SetNewId();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var cloner = new Cloner();
            var root = cloner.CloneHierarchy(go);
            root.name = go.name + "(Clone)";
            root.transform.SetParent(parent, instantiateInWorldSpace);
            if (parent == null) EngineLoop.AddRoot(root.transform);
            EngineLoop.Activate(root);
            return original is Component ? (Object)cloner.Map(original) : root;
        }

        // Unity's serializer never leaves a serialized string, list, array or [Serializable] class field
        // of a component or ScriptableObject null; it creates them (to a depth of seven).
        internal static void FillSerializedDefaults(object o, int depth = 0)
        {
            if (depth > 7) return;
            for (var t = o.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    if (f.GetValue(o) != null) continue;
                    var ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                        && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        var v = Activator.CreateInstance(ft);
                        f.SetValue(o, v);
                        FillSerializedDefaults(v, depth + 1);
                    }
                }
        }

        void SetNewId() { typeof(Object).GetField("m_InstanceID", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, s_NextId++); }

        // Copies a GameObject hierarchy the way Unity clones a prefab: serialized fields are copied,
        // references to objects inside the hierarchy point at their copies, persistent event
        // listeners are carried over (runtime listeners and non-serialized fields are not).
        sealed class Cloner
        {
            readonly Dictionary<object, object> m_Map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            readonly List<(Component from, Component to)> m_Pairs = new List<(Component, Component)>();

            public object Map(object o) { return o != null && m_Map.TryGetValue(o, out var m) ? m : o; }

            public GameObject CloneHierarchy(GameObject go)
            {
                var root = CloneObjects(go, null);
                foreach (var (from, to) in m_Pairs) CopyFields(from, to);
                return root;
            }

            GameObject CloneObjects(GameObject go, Transform parent)
            {
                var copy = new GameObject(go.name, go.transform is RectTransform, false);
                copy.tag = go.tag; copy.layer = go.layer; copy.m_ActiveSelf = go.activeSelf;
                m_Map[go] = copy;
                m_Map[go.transform] = copy.transform;
                m_Pairs.Add((go.transform, copy.transform));
                if (parent != null) copy.transform.AttachTo(parent);
                foreach (var c in go.m_Components)
                {
                    if (c is Transform) continue;
                    var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.m_GameObject = copy;
                    copy.m_Components.Add(cc);
                    m_Map[c] = cc;
                    m_Pairs.Add((c, cc));
                }
                foreach (var child in go.transform.Children()) CloneObjects(child.gameObject, copy.transform);
                return copy;
            }

            static bool IsEngineBookkeeping(FieldInfo f)
            {
                var d = f.DeclaringType;
                return d == typeof(Object) || d == typeof(Component) || d == typeof(MonoBehaviour) || d == typeof(Transform);
            }

            static bool IsSerialized(FieldInfo f)
            {
                if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
                if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
                return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
            }

            void CopyFields(object from, object to)
            {
                for (var t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (IsEngineBookkeeping(f) || !IsSerialized(f)) continue;
                        if (!TryCopyValue(f.GetValue(from), out var v)) continue;
                        f.SetValue(to, v);
                    }
                if (from is Transform ft) ((Transform)to).CopyLocal(ft);
                if (from is Behaviour fb) ((Behaviour)to).m_Enabled = fb.m_Enabled;
            }

            bool TryCopyValue(object v, out object result)
            {
                result = v;
                if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return true;
                if (v is Object) { result = Map(v); return true; }
                if (v is UnityEventBase e) { result = e.CloneRemapped(Map); return true; }
                if (v is Delegate) return false;
                if (v.GetType().IsValueType) return true;
                if (v is Array a)
                {
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) if (TryCopyValue(a.GetValue(i), out var ev)) na.SetValue(ev, i);
                    result = na; return true;
                }
                if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                {
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) nl.Add(TryCopyValue(item, out var iv) ? iv : null);
                    result = nl; return true;
                }
                if (v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable))
                {
                    // The map makes one serializable instance that two fields share stay shared in
                    // the clone. Unity does not keep references to plain serializable classes, so
                    // each such field in a Unity clone gets its own copy.
                    if (m_Map.TryGetValue(v, out var done)) { result = done; return true; }
                    var copy = Activator.CreateInstance(v.GetType(), true);
                    m_Map[v] = copy;
                    CopyFields(v, copy);
                    result = copy; return true;
                }
                return false;
            }
        }
    }
}
