// Stand-in for the Unity engine (not the engine): the frame loop that the host drives. Each frame runs the
// pending Starts, then Update, LateUpdate, the due Invokes, and the Destroys, as Unity's player loop does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Runner
    {
        internal class Invocation
        {
            public string method;
            public float due;
            public float rate;
        }

        static readonly List<Component> s_components = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> s_destroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        internal static void Register(Component c) { s_components.Add(c); }
        internal static void QueueDestroy(Object obj, float t) { s_destroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b.m_awoken)
            {
                b.m_awoken = true;
                Call(b, "Awake");
                if (b.isActiveAndEnabled) Call(b, "OnEnable");
            }
        }
        internal static void Activated(GameObject go)
        {
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>())
            {
                if (!b.m_awoken) Awake(b);
                else Call(b, "OnEnable");
            }
        }
        internal static void Deactivated(GameObject go)
        {
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true)) if (b.m_awoken && b.enabled) Call(b, "OnDisable");
        }

        /// <summary>Calls a message method (any access, no arguments) if the component has one; exceptions are logged, as Unity does.</summary>
        public static void Call(Component c, string method)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(c.GetType(), method);
            if (!s_methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_methods[key] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
            }
        }

        /// <summary>Sends a message to every live MonoBehaviour, e.g. OnApplicationQuit.</summary>
        public static void Broadcast(string method)
        {
            foreach (Component c in s_components.ToArray()) if (c is MonoBehaviour && c) Call(c, method);
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Time.frameCount++;
            s_components.RemoveAll(c => !c);
            Component[] all = s_components.ToArray();
            foreach (Component c in all)
            {
                if (c is MonoBehaviour b && !b.m_started && b.m_awoken && b.isActiveAndEnabled)
                {
                    b.m_started = true;
                    Call(b, "Start");
                }
            }
            Each(all, "Update");
            foreach (Component c in all) if (c is AudioSource a && a) a.Tick(Time.deltaTime);
            Each(all, "LateUpdate");
            foreach (Component c in all)
            {
                if (!(c is MonoBehaviour b) || !b) continue;
                foreach (Invocation inv in b.m_invokes.ToArray())
                {
                    if (inv.due > Time.time + 1e-4f || !b.m_invokes.Contains(inv)) continue;
                    if (inv.rate < 0) b.m_invokes.Remove(inv);
                    else inv.due += Mathf.Max(inv.rate, Time.deltaTime);
                    if (b) CallInvoke(b, inv.method);
                }
            }
            foreach (KeyValuePair<Object, float> d in s_destroy.ToArray())
            {
                if (d.Value > Time.time + 1e-4f) continue;
                s_destroy.Remove(d);
                if (d.Key) d.Key.DestroyNow();
            }
            Input.EndFrame();
        }

        static void Each(Component[] all, string method)
        {
            foreach (Component c in all)
            {
                if (c is MonoBehaviour b && b.m_started && b.isActiveAndEnabled) Call(b, method);
            }
        }

        static void CallInvoke(MonoBehaviour b, string method)
        {
            for (Type t = b.GetType(); t != null; t = t.BaseType)
            {
                if (t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null)
                {
                    Call(b, method);
                    return;
                }
            }
            Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + method + " couldn't be called.");
        }
    }

    public static class Time
    {
        public static float deltaTime = 1f / 30f;
        public static float time;
        public static int frameCount;
        public static float timeScale = 1f;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
        A, D, S, W, KeypadEnter, Menu, JoystickButton0
    }

    /// <summary>Keys are fed by the host: Press (down this frame, up the next), Hold and Release.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_tapped = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool anyKeyDown { get { return s_down.Count > 0; } }

        public static void Press(KeyCode key) { Hold(key); s_tapped.Add(key); }
        public static void Hold(KeyCode key) { if (s_held.Add(key)) s_down.Add(key); }
        public static void Release(KeyCode key) { if (s_held.Remove(key)) s_up.Add(key); }

        internal static void EndFrame()
        {
            s_down.Clear();
            s_up.Clear();
            foreach (KeyCode k in s_tapped) Release(k);
            s_tapped.Clear();
        }
    }

    public static class Debug
    {
        public static int errorCount;
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { errorCount++; Console.WriteLine("Error: " + message); }
    }

    public enum RuntimePlatform { WindowsEditor, LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>This stand-in never runs on Android.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isQuitting;
        public static void Quit() { isQuitting = true; }
    }
}
