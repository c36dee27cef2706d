// Stand-in for the Unity engine, not the engine itself: the values, services and components that the
// game's scripts use, in their plainest working form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        /// <summary>Turns a toward b by the share t of the angle between them, with the length between theirs.</summary>
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            double la = Math.Sqrt(a.x * a.x + a.y * a.y + a.z * a.z), lb = Math.Sqrt(b.x * b.x + b.y * b.y + b.z * b.z);
            double angle = la * lb == 0 ? 0 : Math.Acos(Math.Clamp((a.x * b.x + a.y * b.y + a.z * b.z) / (la * lb), -1, 1));
            double sin = Math.Sin(angle);
            if (sin < 1e-6) return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
            double length = la + (lb - la) * t, wa = Math.Sin((1 - t) * angle) / sin / la * length, wb = Math.Sin(t * angle) / sin / lb * length;
            return new Vector3((float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb), (float)(a.z * wa + b.z * wb));
        }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public static class Mathf
    {
        public static float Max(float a, float b) { return Math.Max(a, b); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed numbers that code may overwrite in this stub, unlike Unity, where Screen.width and
        /// height are read-only and report the real display.
        /// </summary>
        public static int width = 1255, height = 706;
    }

    /// <summary>An orthographic camera: viewport (0, 0) to (1, 1) spans the screen around its position.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first active camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return Engine.Active().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>
        /// Only an orthographic camera with no rotation is modelled here; Unity's conversions also
        /// apply the camera's rotation and a perspective projection.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * halfWidth) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * halfWidth, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    /// <summary>Saved values, written by Save to a file beside the program that the next run reads.</summary>
    public static class PlayerPrefs
    {
        static readonly string s_Path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static readonly Dictionary<string, object> s_Values = Load();

        static Dictionary<string, object> Load()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (!File.Exists(s_Path)) return values;
            foreach (string[] p in File.ReadAllLines(s_Path).Select(l => l.Split('\t')))
                values[p[1]] = p[0] == "i" ? int.Parse(p[2]) : p[0] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
            return values;
        }

        static T Get<T>(string key, T defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static void SetFloat(string key, float value) { s_Values[key] = value; }
        public static void SetString(string key, string value) { s_Values[key] = value; }
        public static void DeleteAll() { s_Values.Clear(); }

        public static void Save()
        {
            File.WriteAllLines(s_Path, s_Values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The project's data folder, which holds Resources/.</summary>
        public static string dataPath = AppContext.BaseDirectory;
        /// <summary>
        /// A field the host or a test can set in this stub, unlike Unity, where
        /// internetReachability is read-only and reports the device's network.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string loadedLevelName { get { return Engine.LoadedScene; } }

        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.RequestScene(name); }
        /// <summary>
        /// Returns nothing and acts exactly as LoadLevel in this stub, unlike Unity, which returns
        /// an AsyncOperation that tracks the load.
        /// </summary>
        public static void LoadLevelAsync(string name) { Engine.RequestScene(name); }
        /// <summary>
        /// Only logs the URL here; Unity hands it to the platform to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.Quitting = true;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>The text file at dataPath/Resources/path, with any extension.</summary>
        public static Object Load(string path, Type type)
        {
            // The type argument is ignored and only a TextAsset read from a file on disk comes
            // back, unlike Unity, which loads the built asset of the asked type.
            string file = Path.Combine(Application.dataPath, "Resources", path), folder = Path.GetDirectoryName(file);
            string found = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(file) + ".*").FirstOrDefault() : null;
            return found == null ? null : new TextAsset { name = path, text = File.ReadAllText(found) };
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Engine.All.SelectMany(g => new Object[] { g }.Concat(g.m_Components)).OfType<T>().ToArray();
        }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool multiTouchEnabled = true;

        /// <summary>True in the one frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key) { return Engine.s_Keys.Contains(key); }
    }

    public static class Time
    {
        public static float timeScale = 1f;
    }

    /// <summary>Waits in scaled time, so it does not end while timeScale is 0.</summary>
    public class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        /// <summary>
        /// Only logs here; no clip is played as Unity's AudioSource would.
        /// </summary>
        public void Play() { Debug.Log("AudioSource " + name + " plays at volume " + volume.ToString(CultureInfo.InvariantCulture)); }
    }

    public struct AnimatorStateInfo
    {
        readonly string m_Name;
        internal AnimatorStateInfo(string stateName) { m_Name = stateName; }
        public bool IsName(string name) { return name == m_Name; }
    }

    /// <summary>Holds the state the host last put it in; triggers are logged.</summary>
    public class Animator : Behaviour
    {
        string m_State = "";
        public void Play(string stateName) { m_State = stateName; }
        /// <summary>
        /// Only logs the trigger in this stub, so the state does not change, unlike Unity, where a
        /// trigger can start a transition.
        /// </summary>
        public void SetTrigger(string trigger) { Debug.Log("Animator " + name + " trigger " + trigger); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(m_State); }
    }

    public class CanvasGroup : Component
    {
        public bool blocksRaycasts = true;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public class Collider : Component { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class ExecuteInEditMode : Attribute { }

    public class HideInInspector : Attribute { }

    public class LocalUser
    {
        public bool authenticated;

        /// <summary>Sign-in always succeeds.</summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Social: signed in");
            callback(true);
        }
    }

    /// <summary>The games-services front: screens are a line on standard output, progress is kept.</summary>
    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
        public static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
        public static void ShowLeaderboardUI() { Debug.Log("Social: leaderboard screen"); }
        public static void ShowAchievementsUI() { Debug.Log("Social: achievements screen"); }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Progress[achievementID] = progress;
            if (callback != null) callback(true);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>A scene; the default one, which prefab assets have, is not valid.</summary>
    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() { return name != null; }
    }
}
