// Stand-in for the Unity engine, not the engine itself: the object tree, components and the frame
// loop that the game's scripts run in. The host (example/) builds each scene's objects and drives
// the frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            // Keeps the root above any child passed in, unlike Unity, where DontDestroyOnLoad
            // works only on root objects and warns for others.
            go.m_Kept = true;
        }

        /// <summary>
        /// Destroys at once and takes only a GameObject, so a component fails the cast, unlike
        /// Unity, which destroys at the end of the frame and can remove a single component.
        /// </summary>
        public static void Destroy(Object target) { Engine.Destroy((GameObject)target); }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Active().SelectMany(g => g.m_Components).OfType<T>().FirstOrDefault();
        }

        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Kept, m_Destroyed;
        bool m_Active = true;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        /// <summary>The loaded scene: the stand-in builds every object into it and has no prefab assets.</summary>
        public SceneManagement.Scene scene { get { return new SceneManagement.Scene { name = Engine.LoadedScene }; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.s_Objects.Add(this);
        }

        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy { get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>An object that becomes active for the first time wakes its components.</summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            m_Active = value;
            // No OnEnable or OnDisable is sent here, unlike Unity, which sends them whenever a
            // script's object becomes active or inactive.
            if (!was && activeInHierarchy) foreach (GameObject g in Tree(false).ToArray()) foreach (Component c in g.m_Components.ToArray()) Engine.Awake(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            if (activeInHierarchy) Engine.Awake(component);
            return component;
        }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            m_Components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return m_Components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return m_Components.OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Tree(includeInactive).SelectMany(g => g.m_Components).OfType<T>().ToArray();
        }

        /// <summary>This object and all below it, depth first; inactive ones only when asked for.</summary>
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !m_Active) yield break;
            yield return this;
            foreach (Transform child in transform.m_Children.ToArray())
                foreach (GameObject g in child.gameObject.Tree(includeInactive)) yield return g;
        }

        public void SendMessage(string methodName, object value)
        {
            // A script with no such method is skipped silently here, unlike Unity, whose
            // SendMessage by default logs an error when nothing receives it.
            foreach (MonoBehaviour m in GetComponents<MonoBehaviour>()) Engine.Send(m, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started;

        /// <summary>
        /// Returns nothing here, unlike Unity, which returns a Coroutine handle that StopCoroutine
        /// accepts.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Engine.Step(this, routine); }

        /// <summary>Starts the coroutine method of this name, private ones included.</summary>
        public void StartCoroutine(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            StartCoroutine((IEnumerator)method.Invoke(this, new[] { value }));
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_Children = new List<Transform>();
        public Transform parent { get; private set; }
        /// <summary>
        /// A field independent of the parent in this stub, so moving a parent leaves its children
        /// in place, unlike Unity's world position.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public void SetParent(Transform newParent)
        {
            if (parent != null) parent.m_Children.Remove(this);
            parent = newParent;
            if (newParent != null) newParent.m_Children.Add(this);
        }

        /// <summary>
        /// Matches a direct child's name only, unlike Unity's Find, which also follows paths such
        /// as a/b.
        /// </summary>
        public Transform Find(string childName) { return m_Children.FirstOrDefault(c => c.name == childName); }

        public void SetSiblingIndex(int index)
        {
            parent.m_Children.Remove(this);
            parent.m_Children.Insert(Math.Min(index, parent.m_Children.Count), this);
        }

        public IEnumerator GetEnumerator() { return m_Children.ToList().GetEnumerator(); }
    }

    /// <summary>
    /// The engine's side that the host drives: scene loads, frames of FrameTime seconds, key presses.
    /// A frame runs Start, FixedUpdate, Update and the due coroutines, then a requested scene load.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double resumeAt, int frame)> s_Routines = new List<(MonoBehaviour, IEnumerator, double, int)>();
        static double s_Time;
        static int s_Frame;
        static bool s_Building;
        static string s_PendingScene;

        /// <summary>Builds the named scene's objects, as the scene file would hold them.</summary>
        public static Action<string> SceneBuilder;
        public static string LoadedScene { get; private set; }
        public static bool Quitting;

        /// <summary>Every object of the loaded scenes, inactive ones too.</summary>
        public static GameObject[] All { get { return s_Objects.ToArray(); } }
        internal static GameObject[] Active() { return s_Objects.Where(g => g.activeInHierarchy).ToArray(); }

        public static void PressKey(KeyCode key) { s_Keys.Add(key); }
        internal static void RequestScene(string sceneName) { s_PendingScene = sceneName; }

        /// <summary>Destroys every object, as a new start of the program would find it.</summary>
        public static void Reset()
        {
            foreach (GameObject g in s_Objects.Where(g => g.transform.parent == null).ToArray()) Destroy(g);
            s_Routines.Clear();
            s_Keys.Clear();
            s_PendingScene = null;
            Quitting = false;
            Time.timeScale = 1f;
        }

        /// <summary>Replaces the objects that DontDestroyOnLoad did not keep with the named scene's.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject g in s_Objects.Where(g => g.transform.parent == null && !g.m_Kept).ToArray()) Destroy(g);
            LoadedScene = sceneName;
            s_Building = true;
            try { SceneBuilder(sceneName); }
            finally { s_Building = false; }
            foreach (GameObject g in Active()) foreach (Component c in g.m_Components.ToArray()) Awake(c);
        }

        internal static void Destroy(GameObject target)
        {
            foreach (GameObject g in target.Tree(true).ToArray())
            {
                s_Objects.Remove(g);
                g.m_Destroyed = true;
                foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>()) if (m.m_Awoken) Send(m, "OnDestroy");
            }
            target.transform.SetParent(null);
        }

        internal static void Awake(Component component)
        {
            MonoBehaviour m = component as MonoBehaviour;
            if (s_Building || m == null || m.m_Awoken) return;
            m.m_Awoken = true;
            Send(m, "Awake");
        }

        static bool Alive(MonoBehaviour m) { return m.gameObject.activeInHierarchy && !m.gameObject.m_Destroyed; }

        public static void Frame()
        {
            s_Frame++;
            s_Time += FrameTime * Time.timeScale;
            MonoBehaviour[] all = Active().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour m in all)
            {
                if (!m.m_Started && m.enabled && Alive(m))
                {
                    m.m_Started = true;
                    Send(m, "Start");
                }
            }
            // One FixedUpdate per frame here, tied to frames, unlike Unity, which runs it zero or
            // more times a frame by its fixed timestep.
            if (Time.timeScale > 0f) foreach (MonoBehaviour m in all) if (m.m_Started && m.enabled && Alive(m)) Send(m, "FixedUpdate");
            foreach (MonoBehaviour m in all) if (m.m_Started && m.enabled && Alive(m)) Send(m, "Update");
            foreach (var r in s_Routines.ToArray())
            {
                if (!Alive(r.owner)) s_Routines.Remove(r);
                else if (r.frame < s_Frame && s_Time + 1e-6 >= r.resumeAt)
                {
                    s_Routines.Remove(r);
                    Step(r.owner, r.routine);
                }
            }
            s_Keys.Clear();
            if (s_PendingScene != null)
            {
                string next = s_PendingScene;
                s_PendingScene = null;
                LoadScene(next);
            }
        }

        /// <summary>Runs a coroutine to its next yield and schedules the rest in scaled time.</summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.Log("Exception: " + e);
                return;
            }
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            s_Routines.Add((owner, routine, s_Time + (wait != null ? wait.m_Seconds : 0f), s_Frame));
        }

        /// <summary>Calls a message method of the script if it has one; what it throws is logged.</summary>
        internal static void Send(MonoBehaviour m, string method, params object[] args)
        {
            MethodInfo info = m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null) return;
            try { info.Invoke(m, info.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.Log("Exception: " + e.InnerException); }
        }
    }
}
