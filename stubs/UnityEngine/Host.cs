// Stand-in for the Unity engine: the frame loop, time, input and scene loading. Host is the
// host's side, which the example and the tests drive; the scripts never call it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject obj, float due)> destroying = new List<(GameObject, float)>();
        internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        internal static string next;
        static bool building;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The build list: each scene's name and what creates its objects.</summary>
        public static List<(string name, Action build)> buildList = new List<(string, Action)>();
        public static string scene;

        /// <summary>Starts afresh, as a new run of the game with the PlayerPrefs in that file.</summary>
        public static void Reset(string prefsFile)
        {
            foreach (GameObject g in objects.ToList()) g.Remove();
            destroying.Clear();
            loading.Clear();
            next = scene = null;
            Time.timeScale = 1;
            Time.time = 0;
            AudioListener.volume = 1;
            Input.held.Clear();
            Input.before.Clear();
            PlayerPrefs.Open(prefsFile);
        }

        /// <summary>Loads a scene now: destroys all but the kept objects, creates the scene's and wakes them.</summary>
        public static void Load(string name)
        {
            Action build = buildList.First(s => s.name == name).build;
            next = null;
            loading.Clear();
            foreach (GameObject g in objects.Where(g => !g.kept && g.transform.parent == null).ToList()) g.Remove();
            scene = name;
            building = true;
            build();
            building = false;
            Wake();
        }

        /// <summary>Takes a prefab out of the scene: only its clones take part.</summary>
        public static void Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children) Prefab(child.gameObject);
        }

        /// <summary>Lets the frames of that many seconds pass, at least one.</summary>
        public static void Run(float seconds)
        {
            for (int i = Frames(seconds); i > 0; i--) Frame();
        }

        /// <summary>
        /// Holds the keys (mouse buttons included) for that many seconds, moving the mouse by move
        /// each frame, or a touch that begins at touch and moves by move, then lets go for a frame.
        /// </summary>
        public static void Hold(float seconds, KeyCode[] keys, Vector2 move = default, Vector2? touch = null)
        {
            int frames = Math.Max(touch == null ? 1 : 2, Frames(seconds));
            for (int i = 0; i < frames; i++)
            {
                Input.held = new HashSet<KeyCode>(keys);
                if (touch is Vector2 at)
                    Input.touches = new List<Touch> { new Touch { position = at + move * i, phase = i == 0 ? TouchPhase.Began : i == frames - 1 ? TouchPhase.Ended : move == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved } };
                else
                    Input.move = move;
                Frame();
            }
            Input.held.Clear();
            Input.touches.Clear();
            Input.move = Vector2.zero;
            Frame();
        }

        static int Frames(float seconds) => Math.Max(1, (int)Math.Round(seconds / 0.02f));

        /// <summary>One frame of 0.02 s: a pending scene load, Start, FixedUpdate and physics, Update, OnGUI, due destroys.</summary>
        public static void Frame()
        {
            AsyncOperation ready = loading.FirstOrDefault(a => a.allowSceneActivation);
            if (next != null || ready != null) Load(next ?? ready.scene);
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour c in Behaviours().Where(c => c.enabled && !c.started))
            {
                c.started = true;
                Send(c, "Start");
            }
            if (Time.timeScale > 0)
            {
                Time.inFixedUpdate = true;
                Each("FixedUpdate");
                Physics.Step();
                Time.inFixedUpdate = false;
            }
            Each("Update");
            Each("OnGUI");
            foreach (var d in destroying.Where(d => d.due <= Time.time).ToList())
            {
                destroying.Remove(d);
                d.obj.Remove();
            }
            Input.before = new HashSet<KeyCode>(Input.held);
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour c in Behaviours().Where(c => c.enabled && c.started)) Send(c, message);
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            Object.FindObjectsOfType<MonoBehaviour>().Where(c => !c.gone && c.gameObject.activeInHierarchy);

        /// <summary>Calls Awake on each script of an active object that has not had it yet.</summary>
        internal static void Wake()
        {
            if (building) return;
            foreach (MonoBehaviour c in Behaviours().Where(c => !c.awoken))
            {
                c.awoken = true;
                Send(c, "Awake");
            }
        }

        /// <summary>Calls the script's method of that name, if it has one; an exception is logged, as Unity does.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            if (!methods.TryGetValue((c.GetType(), message), out MethodInfo m))
                methods[(c.GetType(), message)] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public class AsyncOperation
    {
        internal string scene;
        public bool allowSceneActivation = true;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time;
        public static float fixedDeltaTime = 0.02f;
        internal static bool inFixedUpdate;
        public static float deltaTime => inFixedUpdate ? fixedDeltaTime : 0.02f * timeScale;
    }

    public enum KeyCode { A, D, S, W, Space, Return, LeftShift, RightShift, LeftControl, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, JoystickButton0, JoystickButton14, JoystickButton15 }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        internal static Vector2 move;
        internal static List<Touch> touches = new List<Touch>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
        public static bool anyKeyDown => held.Except(before).Any();
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static float GetAxis(string axis) => axis == "Mouse X" ? move.x : axis == "Mouse Y" ? move.y : 0;
        public static bool GetButtonUp(string button) =>
            button == "Fire1" ? GetKeyUp(KeyCode.LeftControl) || GetMouseButtonUp(0) : button == "Submit" && GetKeyUp(KeyCode.Return);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Host.buildList.Count;

        /// <summary>The scene changes at the start of the next frame.</summary>
        public static void LoadScene(string name) => Host.next = name;

        /// <summary>The scene comes at the start of the first frame in which allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string name)
        {
            var operation = new AsyncOperation { scene = name };
            Host.loading.Add(operation);
            return operation;
        }
    }
}
