// Stand-in for the Unity engine's player loop (not Unity's code): the host drives frames; Start,
// Update, coroutines, Invoke, messages, Destroy and scene loads run as Unity documents them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Timer { public MonoBehaviour owner; public IEnumerator routine; public string method; public double due; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        internal static List<Timer> timers = new List<Timer>();
        internal static double now;
        internal static int pendingScene = -1;

        // Set by the host: where printed lines go, and how a scene is built.
        public static Action<string> Output = Console.WriteLine;
        public static Action<int> BuildScene;
        public static bool quit;

        public static void Print(string line) { Output(line); }

        // Every object of the scene, inactive ones included, in creation order.
        public static IEnumerable<GameObject> All() { return objects.Where(o => !o.destroyed); }
        internal static IEnumerable<GameObject> Live() { return All().Where(o => o.activeInHierarchy).ToList(); }

        public static void Reset()
        {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear(); pendingDestroy.Clear(); timers.Clear();
            Input.held.Clear(); Input.down.Clear(); Input.touch = null;
            now = 0; pendingScene = -1; quit = false;
        }

        public static void Frame()
        {
            now += Time.deltaTime;
            List<MonoBehaviour> toStart;
            while ((toStart = Behaviours().Where(b => !b.started).ToList()).Count > 0)
                foreach (MonoBehaviour b in toStart) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started).ToList())
                if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (Timer t in timers.Where(t => t.due <= now).ToList())
            {
                if (!timers.Remove(t) || t.owner.IsDead) continue;
                if (t.method != null) Call(t.owner, t.method); else Resume(t);
            }
            foreach (GameObject o in pendingDestroy.ToList()) Kill(o.transform);
            pendingDestroy.Clear();
            Input.down.Clear();
            if (Input.touch?.phase == TouchPhase.Ended) Input.touch = null;
            else if (Input.touch != null) Input.touch = new Touch { phase = TouchPhase.Stationary, position = Input.touch.Value.position };
            if (pendingScene >= 0) LoadNow();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled && !b.IsDead);
        }

        static void Kill(Transform t)
        {
            t.gameObject.destroyed = true;
            objects.Remove(t.gameObject);
            for (int i = 0; i < t.childCount; i++) Kill(t.GetChild(i));
        }

        internal static void Resume(Timer t)
        {
            bool more;
            try { more = t.routine.MoveNext(); }
            catch (Exception e) { Print("exception: " + e); return; }
            if (!more) return;
            WaitForSeconds wait = t.routine.Current as WaitForSeconds;
            t.due = now + (wait == null ? 0 : wait.seconds);
            timers.Add(t);
        }

        static void LoadNow()
        {
            int scene = pendingScene;
            pendingScene = -1;
            foreach (GameObject o in All().Where(o => !o.transform.root.gameObject.keep).ToList()) Kill(o.transform);
            BuildScene(scene);
        }

        // Sends a message to every behaviour on the object, disabled ones too; private methods included.
        public static void Send(GameObject target, string method, params object[] args)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList()) Call(b, method, args);
        }

        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null);
            if (m == null) return;
            try
            {
                object r = m.Invoke(b, args);
                if (r is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Print("exception: " + e.InnerException); }
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.now; } }
        /// <summary>
        /// Always one sixtieth of a second, while Unity measures each frame's real time; Frame
        /// advances the clock by exactly this amount.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
    }

    public static class Input
    {
        // Set by the host: keys (and "mouse0") held, and those pressed this frame; one finger's touch.
        public static readonly HashSet<string> held = new HashSet<string>();
        public static readonly HashSet<string> down = new HashSet<string>();
        public static Vector3 mousePosition;
        public static Touch? touch;

        public static bool GetKey(string name) { return held.Contains(name); }
        public static bool GetKeyDown(string name) { return down.Contains(name); }
        public static bool GetMouseButton(int button) { return held.Contains("mouse" + button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains("mouse" + button); }
        public static int touchCount { get { return touch == null ? 0 : 1; } }
        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return touch.Value;
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static string persistentDataPath;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Prints the URL instead of opening it, as Unity would.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("open " + url); }
        public static void Quit() { Engine.Print("quit"); Engine.quit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    // No physics world: a ray finds nothing.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    // The sign-in service is not rebuilt: sign-in fails and progress is printed, never stored.
    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Engine.Print("achievement " + achievementID + " " + progress);
            callback(false);
        }
    }

    public class LocalUser
    {
        public string userName { get { return ""; } }
        public string id { get { return ""; } }
        public bool underage { get { return false; } }
        public void Authenticate(Action<bool> callback) { callback(false); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Print("scene " + sceneBuildIndex);
            Engine.pendingScene = sceneBuildIndex;
        }
    }
}
