// Stand-in for the Unity engine (not the engine): Object, GameObject, Component and MonoBehaviour, with the
// lifecycle that the game's scripts rely on (Awake, Start, Update, LateUpdate, Invoke, deferred Destroy).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_name;
        internal bool m_destroyed;

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return m_name; }
        internal virtual void SetName(string value) { m_name = value; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object obj ? this == obj : (o == null && !this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj, float t = 0f) { if (obj) Runner.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) obj.DestroyNow(); }
        public static void DontDestroyOnLoad(Object obj) { }

        internal virtual void DestroyNow() { m_destroyed = true; }
        internal virtual Object Copy() { return (Object)MemberwiseClone(); }

        public static T Instantiate<T>(T original) where T : Object { return (T)original.Copy(); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = original.Copy();
            if (copy is GameObject go) { go.transform.position = position; go.transform.rotation = rotation; }
            return copy;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            T copy = (T)original.Copy();
            if (copy is GameObject go) go.transform.SetParent(parent, false);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> s_scene = new List<GameObject>();
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        internal bool m_isAsset;
        Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            m_isAsset = Resources.s_loadingAsset;
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!m_isAsset) s_scene.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return m_active && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            if (!was && activeInHierarchy) Runner.Activated(this);
            if (was && !activeInHierarchy) Runner.Deactivated(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = Attach(type);
            if (!m_isAsset && activeInHierarchy) Runner.Awake(c);
            return c;
        }

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (!m_isAsset) Runner.Register(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            }
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components) if (c is T t && !c.m_destroyed) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            for (int i = 0; i < go.transform.childCount; i++) Collect(go.transform.GetChild(i).gameObject, list, includeInactive);
        }

        /// <summary>Finds an active scene object by name, or by a path of names ending in its name.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject go in s_scene)
            {
                if (go.m_destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match) return go;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            for (int i = m_transform.childCount - 1; i >= 0; i--) m_transform.GetChild(i).gameObject.DestroyNow();
            foreach (Component c in m_components.ToArray()) c.DestroyNow();
            m_destroyed = true;
            if (m_transform.parent != null) m_transform.parent.m_children.Remove(m_transform);
            s_scene.Remove(this);
        }

        internal override Object Copy()
        {
            List<Component> made = new List<Component>();
            GameObject copy = CopyTree(this, null, made);
            copy.name = name + "(Clone)";
            foreach (Component c in made)
            {
                if (c.gameObject.activeInHierarchy) Runner.Awake(c);
            }
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, List<Component> made)
        {
            bool loading = Resources.s_loadingAsset;
            Resources.s_loadingAsset = false;
            GameObject go = new GameObject(src.name);
            Resources.s_loadingAsset = loading;
            go.m_active = src.m_active;
            src.transform.CopyTo(go.transform);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component n = go.Attach(c.GetType());
                Serialization.CopyFields(c, n);
                made.Add(n);
            }
            foreach (Transform child in src.transform.m_children.ToArray()) CopyTree(child.gameObject, go.transform, made);
            return go;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject { get { return m_gameObject; } }
        internal override string GetName() { return m_gameObject.name; }
        internal override void SetName(string value) { m_gameObject.name = value; }
        public Transform transform { get { return m_gameObject.transform; } }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            if (this is MonoBehaviour) Runner.Call(this, "OnDestroy");
            m_destroyed = true;
            m_gameObject.m_components.Remove(this);
        }
        internal override Object Copy() { return m_gameObject.Copy() is GameObject go ? go.GetComponent(GetType()) : null; }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isActiveAndEnabled { get { return m_enabled && !m_destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;
        internal readonly List<Runner.Invocation> m_invokes = new List<Runner.Invocation>();

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            m_invokes.Add(new Runner.Invocation { method = methodName, due = Time.time + time, rate = repeatRate });
        }
        public void CancelInvoke() { m_invokes.Clear(); }
        public void CancelInvoke(string methodName) { m_invokes.RemoveAll(i => i.method == methodName); }
        public bool IsInvoking(string methodName) { return m_invokes.Exists(i => i.method == methodName); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    /// <summary>What Instantiate copies from a component: the fields Unity would serialise.</summary>
    internal static class Serialization
    {
        internal static bool IsSerialisable(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) return false;
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType && t.Namespace == "UnityEngine")
                || typeof(Sprite).IsAssignableFrom(t) || typeof(AudioClip).IsAssignableFrom(t);
        }

        internal static void CopyFields(Component from, Component to)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialisable(f)) continue;
                    object v = f.GetValue(from);
                    f.SetValue(to, v is Array a ? a.Clone() : v);
                }
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (p.CanRead && p.CanWrite && p.IsDefined(typeof(SerializeField))) p.SetValue(to, p.GetValue(from));
                }
            }
        }
    }
}
