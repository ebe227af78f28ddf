// Stand-in for the Unity player loop: script life cycle, frames and time, Invoke, coroutines,
// scene loading (SceneManager) and the input state that the host feeds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const double FrameTime = 1.0 / 60.0, FixedStep = 0.02;

        internal static List<GameObject> roots = new List<GameObject>();
        internal static bool building, quit;
        internal static int frame;
        internal static double time, fixedTime, realtime, deltaTime;
        internal static float timeScale = 1f;
        internal static string sceneName = "";
        internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public int frame;
            public double due;
        }

        static List<Invocation> invokes = new List<Invocation>();
        static List<Routine> routines = new List<Routine>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // input as the host sets it, and as this frame reports it
        internal static bool fingerDown, lastDown, touchActive;
        internal static Vector2 fingerPos, lastPos;
        internal static Touch touch;
        internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        internal static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) MarkDestroyed(go);
            roots.Clear();
            invokes.Clear();
            routines.Clear();
            loads.Clear();
            building = quit = false;
            frame = 0;
            time = fixedTime = realtime = deltaTime = 0;
            timeScale = 1f;
            sceneName = "";
            Screen.SetResolution(1280, 720, true);
            fingerDown = lastDown = touchActive = false;
            pendingKeys.Clear();
            keysDown.Clear();
            keysUp.Clear();
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
            }
            return methods[(type, name)] = m;
        }

        // Calls a script method found by name, as Unity does; false when there is none.
        internal static bool Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { ConvertArg(arg, ps[0].ParameterType) };
            try
            {
                if (m.Invoke(b, args) is IEnumerator e) StartCoroutine(b, e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
            return true;
        }

        static object ConvertArg(object arg, Type type)
        {
            if (arg == null || type.IsInstanceOfType(arg)) return arg;
            return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        internal static void Register(GameObject go) => roots.Add(go);

        internal static List<GameObject> Tree(GameObject go, bool includeInactive)
        {
            List<GameObject> list = new List<GameObject>();
            Walk(go, includeInactive, list);
            return list;
        }

        static void Walk(GameObject go, bool includeInactive, List<GameObject> list)
        {
            if (go.destroyed || (!includeInactive && !go.active)) return;
            list.Add(go);
            foreach (Transform t in go.transform.children.ToArray()) Walk(t.gameObject, includeInactive, list);
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (GameObject root in roots.ToArray())
                if (!root.prefab)
                    foreach (GameObject go in Tree(root, false)) yield return go;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in ActiveObjects())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour b && b.awoken && b.enabled && !b.destroyed) list.Add(b);
            return list;
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void Each(List<MonoBehaviour> list, string method)
        {
            foreach (MonoBehaviour b in list)
                if (b.started && Live(b)) Call(b, method);
        }

        // Awake on first activation, then OnEnable/OnDisable on every change.
        internal static void Propagate(GameObject go, bool on)
        {
            if (go.destroyed || go.prefab) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || c.destroyed) continue;
                if (on)
                {
                    if (!go.activeInHierarchy) return;
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Call(b, "Awake");
                    }
                    if (b.enabled && !b.enabledCalled && !b.destroyed && go.activeInHierarchy)
                    {
                        b.enabledCalled = true;
                        Call(b, "OnEnable");
                    }
                }
                else if (b.enabledCalled)
                {
                    b.enabledCalled = false;
                    routines.RemoveAll(r => r.owner == b);
                    Call(b, "OnDisable");
                }
            }
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.active) Propagate(t.gameObject, on);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value || go.destroyed) return;
            bool was = go.activeInHierarchy;
            go.active = value;
            if (!building && was != go.activeInHierarchy) Propagate(go, value);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour && !building && !c.gameObject.prefab && c.gameObject.activeInHierarchy) Propagate(c.gameObject, true);
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (!b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !b.enabledCalled)
            {
                b.enabledCalled = true;
                Call(b, "OnEnable");
            }
            else if (!b.enabled && b.enabledCalled)
            {
                b.enabledCalled = false;
                Call(b, "OnDisable");
            }
        }

        internal static RectTransform MakeRect(GameObject go)
        {
            Transform old = go.transform;
            RectTransform r = new RectTransform();
            r.go = go;
            r._parent = old._parent;
            r.children = old.children;
            r._localPosition = old._localPosition;
            r._localRotation = old._localRotation;
            if (old._parent != null) old._parent.children[old._parent.children.IndexOf(old)] = r;
            foreach (Transform child in r.children) child._parent = r;
            go.components[0] = r;
            old.destroyed = true;
            return r;
        }

        internal static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Propagate(go, false);
            foreach (GameObject g in Tree(go, true))
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
            MarkDestroyed(go);
            if (go.transform._parent is null) roots.Remove(go);
            else go.transform._parent.children.Remove(go.transform);
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (GameObject g in Tree(go, true))
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b && b.awoken)
            {
                if (b.enabledCalled) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        // A copy of a GameObject tree; references inside the tree point into the copy.
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            foreach (Object clone in map.Values)
                if (clone is Component) Remap(clone, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (!building && copy.activeInHierarchy) Propagate(copy, true);
            return copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name, false);
            g.active = src.active;
            g.tag = src.tag;
            g.layer = src.layer;
            map[src] = g;
            foreach (Component c in src.components)
            {
                Component k = (Component)c.CloneRaw();
                k.go = g;
                if (k is MonoBehaviour b) b.awoken = b.enabledCalled = b.started = false;
                if (k is Transform t)
                {
                    t.children = new List<Transform>();
                    t._parent = parent;
                    if (parent is null) roots.Add(g);
                    else parent.children.Add(t);
                }
                g.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in src.transform.children.ToArray()) CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        static void Remap(Object obj, Dictionary<Object, Object> map)
        {
            for (Type t = obj.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(obj);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(obj, mapped);
                    else if (v is Object[] arr)
                    {
                        Array copy = (Array)arr.Clone();
                        for (int i = 0; i < arr.Length; i++)
                            if (arr[i] is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                        f.SetValue(obj, copy);
                    }
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) =>
            invokes.Add(new Invocation { owner = owner, method = method, due = time + delay });

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Advance(r)) routines.Add(r);
            return new Coroutine();
        }

        static bool Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return false;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return false;
            }
            r.wait = r.body.Current;
            r.frame = frame;
            if (r.wait is WaitForSeconds w) r.due = time + w.seconds;
            return true;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                    continue;
                }
                bool ready;
                if (r.wait is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (r.wait is WaitForSeconds) ready = time >= r.due - 1e-9;
                else if (r.wait is AsyncOperation op) ready = op.isDone;
                else ready = r.frame < frame;
                if (ready && routines.Contains(r) && !Advance(r)) routines.Remove(r);
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.owner.destroyed) invokes.Remove(inv);
                else if (inv.due <= time + 1e-9)
                {
                    invokes.Remove(inv);
                    Call(inv.owner, inv.method);
                }
            }
        }

        static void ReadInput()
        {
            keysUp = keysDown;
            keysDown = pendingKeys;
            pendingKeys = new HashSet<KeyCode>();
            touchActive = fingerDown || lastDown;
            if (fingerDown)
            {
                TouchPhase phase = !lastDown ? TouchPhase.Began : (fingerPos.x != lastPos.x || fingerPos.y != lastPos.y ? TouchPhase.Moved : TouchPhase.Stationary);
                touch = new Touch { phase = phase, position = fingerPos };
            }
            else if (lastDown) touch = new Touch { phase = TouchPhase.Ended, position = lastPos };
            lastDown = fingerDown;
            lastPos = fingerPos;
        }

        // One frame of the player loop, 1/60 s.
        internal static void Step()
        {
            frame++;
            realtime += FrameTime;
            ReadInput();
            double dt = FrameTime * timeScale;
            time += dt;
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started || !Live(b)) continue;
                b.started = true;
                Call(b, "Start");
            }
            // There is no cap on fixed steps per frame; Unity limits catch-up with
            // Time.maximumDeltaTime.
            while (fixedTime + FixedStep <= time + 1e-9)
            {
                fixedTime += FixedStep;
                deltaTime = FixedStep;
                Each(Behaviours(), "FixedUpdate");
                Physics.Step((float)FixedStep);
            }
            deltaTime = dt;
            Each(Behaviours(), "Update");
            RunInvokes();
            Resume(false);
            // Here OnGUI runs once per frame and LateUpdate is never called; Unity calls OnGUI
            // once per GUI event, several times a frame, and calls LateUpdate after Update.
            Each(Behaviours(), "OnGUI");
            Resume(true);
            // A queued load finishes in one go at the end of a frame in which it heads the queue
            // with activation allowed; Unity loads in the background over several frames.
            if (loads.Count > 0 && loads[0].allowSceneActivation)
            {
                AsyncOperation op = loads[0];
                loads.RemoveAt(0);
                LoadScene(op.sceneName);
                op.done = true;
            }
            Debug.Flush();
        }

        internal static void LoadScene(string name)
        {
            if (!builders.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in roots.ToArray())
                if (!go.keep) DestroyObject(go);
            sceneName = name;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            EngineHost.SceneLoaded?.Invoke(name);
            foreach (GameObject go in roots.ToArray())
                if (go.activeInHierarchy) Propagate(go, true);
        }
    }

    public static class Time
    {
        public static float deltaTime => (float)Engine.deltaTime;
        public static float fixedDeltaTime => (float)Engine.FixedStep;
        public static float realtimeSinceStartup => (float)Engine.realtime;

        public static float timeScale
        {
            get => Engine.timeScale;
            set => Engine.timeScale = value;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal bool done;

        public bool allowSceneActivation { get; set; } = true;
        public bool isDone => done;
        /// <summary>
        /// Progress is 0.9 from the start until the load is done; Unity's value climbs toward 0.9
        /// while loading.
        /// </summary>
        public float progress => done ? 1f : 0.9f;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only Escape is defined, with Unity's value; Unity's KeyCode has a member for every key.
        /// </summary>
        Escape = 27
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary>
        /// There is at most one touch, fed by the host, and mousePosition is the current or last
        /// touch position; Unity reports every finger and the real mouse.
        /// </summary>
        public static int touchCount => Engine.touchActive ? 1 : 0;
        public static Vector3 mousePosition => Engine.touch.position;

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return Engine.touch;
        }

        /// <summary>
        /// Only button 0 is reported, as the start of the simulated touch; other buttons always
        /// give false, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && touchCount > 0 && Engine.touch.phase == TouchPhase.Began;
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Engine.keysUp.Contains(key);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { sceneName = sceneName };
            Engine.loads.Add(op);
            return op;
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}
