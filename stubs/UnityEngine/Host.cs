// Stand-in for the Unity engine's player loop (not rebuilt): the host that the example and the
// tests drive. It keeps the scene's objects, steps frames (Start, canvas layout over the cameras,
// 2D trigger messages, Update, Invoke, coroutines, end-of-frame destruction; none while the game
// is in the background), sends messages by name, sends the pause to and from the background,
// writes PlayerPrefs at quit, loads scenes through registered builders and holds the device
// settings and input that Screen, Application and Input report.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        private class Invocation
        {
            public MonoBehaviour Target;
            public string Method;
            public float At;
        }

        private static List<GameObject> objects = new List<GameObject>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<Invocation> invocations = new List<Invocation>();
        private static List<Action> later = new List<Action>();
        private static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        private static string pendingScene;
        internal static float TimeNow, DeltaTime = 1f / 60f;
        internal static string ActiveScene = string.Empty;
        private static bool inBackground;

        /// <summary>Every Debug line and every exception a script threw.</summary>
        public static List<string> Log = new List<string>();
        public static List<string> OpenedUrls = new List<string>();
        public static List<string> JavaCalls = new List<string>();
        public static bool QuitCalled;
        public static bool EchoLog = true;

        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability Reachability = NetworkReachability.NotReachable;
        public static bool TouchSupported;
        public static string Identifier = "com.example.game";
        public static string Version = "1.0";
        public static string DataFolder;
        public static string ResourcesFolder;
        internal static int ScreenWidth = 1080, ScreenHeight = 1920;
        internal static float ScreenDpi = 440f;

        internal static Vector3 MousePosition;
        internal static bool MouseDown, MouseUp;
        internal static List<Touch> Touches = new List<Touch>();
        internal static Dictionary<string, string> Prefs = new Dictionary<string, string>();
        internal static System.Random Random = new System.Random();

        /// <summary>
        /// Starts afresh as a new run of the game would: no objects, time zero, the default device
        /// (an offline Linux player, 1080x1920 at 440 dpi, no touch), PlayerPrefs read from the
        /// data folder (a new empty one when none is given), and every static field of the game's
        /// assembly set back to its initial value.
        /// </summary>
        public static void Reset(string dataFolder = null, string resourcesFolder = null)
        {
            foreach (GameObject go in objects)
            {
                MarkDestroyed(go);
            }
            objects = new List<GameObject>();
            coroutines = new List<Coroutine>();
            invocations = new List<Invocation>();
            later = new List<Action>();
            destroyQueue = new List<KeyValuePair<Object, float>>();
            sceneBuilders = new Dictionary<string, Action>();
            resources = new Dictionary<string, Object>();
            pendingScene = null;
            ActiveScene = string.Empty;
            inBackground = false;
            TimeNow = 0f;
            DeltaTime = 1f / 60f;
            Log = new List<string>();
            OpenedUrls = new List<string>();
            JavaCalls = new List<string>();
            QuitCalled = false;
            Platform = RuntimePlatform.LinuxPlayer;
            Reachability = NetworkReachability.NotReachable;
            TouchSupported = false;
            Identifier = "com.example.game";
            Version = "1.0";
            SetScreen(1080, 1920, 440f);
            MousePosition = Vector3.zero;
            MouseDown = MouseUp = false;
            Touches = new List<Touch>();
            Random = new System.Random();
            ResourcesFolder = resourcesFolder;
            DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            PlayerPrefs.Load();
            ReinitialiseStatics();
        }

        private static void ReinitialiseStatics()
        {
            foreach (Type type in typeof(Host).Assembly.GetTypes())
            {
                if (type == typeof(Host) || type.ContainsGenericParameters)
                {
                    continue;
                }
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral && !f.IsInitOnly)
                    {
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    }
                }
            }
            // Twice, so that an initialiser reading another type's statics sees them set.
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (Type type in typeof(Host).Assembly.GetTypes())
                {
                    if (type != typeof(Host) && !type.ContainsGenericParameters && type.TypeInitializer != null)
                    {
                        RunInitialiser(type.TypeInitializer);
                    }
                }
            }
        }

        /// <summary>Calls the initialiser directly: the runtime would not run it a second time.</summary>
        private static unsafe void RunInitialiser(ConstructorInfo initialiser)
        {
            ((delegate*<void>)initialiser.MethodHandle.GetFunctionPointer())();
        }

        public static void SetScreen(int width, int height, float dpi)
        {
            ScreenWidth = width;
            ScreenHeight = height;
            ScreenDpi = dpi;
        }

        public static void RegisterScene(string name, Action build)
        {
            sceneBuilders[name] = build;
        }

        public static void RegisterResource(string path, Object asset)
        {
            resources[path] = asset;
        }

        internal static Object FindResource(string path)
        {
            Object found;
            return resources.TryGetValue(path, out found) ? found : null;
        }

        /// <summary>A GameObject that lives outside the scene as an asset, like a prefab.</summary>
        public static GameObject NewPrefab(string name)
        {
            return new GameObject(name, true);
        }

        public static void SetPointer(float x, float y)
        {
            MousePosition = new Vector3(x, y, 0f);
        }

        public static void PointerDown()
        {
            MouseDown = true;
        }

        public static void PointerUp()
        {
            MouseUp = true;
        }

        public static void SetTouches(params Touch[] touches)
        {
            Touches = touches.ToList();
        }

        /// <summary>Runs the action at the start of the next frame.</summary>
        public static void Later(Action action)
        {
            later.Add(action);
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            float end = TimeNow + seconds - deltaTime / 2f;
            while (TimeNow < end && !inBackground)
            {
                Step(deltaTime);
            }
        }

        /// <summary>One frame; a game in the background gets none.</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            if (inBackground)
            {
                return;
            }
            DeltaTime = deltaTime;
            TimeNow += deltaTime;

            List<Action> due = later;
            later = new List<Action>();
            foreach (Action a in due)
            {
                Guard(a);
            }

            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started).ToList())
            {
                if (Object.IsAlive(mb) && mb.enabled && mb.owner.IsActiveInHierarchy())
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            LayCanvases();
            SendTriggers();
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started).ToList())
            {
                if (Object.IsAlive(mb) && mb.enabled && mb.owner.IsActiveInHierarchy())
                {
                    // Only Start and Update are called in this loop; the FixedUpdate and
                    // LateUpdate that Unity also calls each frame never reach the scripts.
                    Call(mb, "Update");
                }
            }

            foreach (Invocation inv in invocations.Where(i => i.At <= TimeNow + 0.0001f).ToList())
            {
                invocations.Remove(inv);
                if (Object.IsAlive(inv.Target))
                {
                    Call(inv.Target, inv.Method);
                }
            }

            foreach (Coroutine co in coroutines.ToList())
            {
                if (!co.done && !co.atEndOfFrame && Ready(co))
                {
                    Advance(co);
                }
            }

            MouseDown = MouseUp = false;
            Touches = Touches.Where(t => t.phase != TouchPhase.Ended)
                .Select(t => new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary }).ToList();

            foreach (Coroutine co in coroutines.Where(c => c.atEndOfFrame).ToList())
            {
                co.atEndOfFrame = false;
                if (!co.done)
                {
                    Advance(co);
                }
            }
            coroutines.RemoveAll(c => c.done || !Object.IsAlive(c.owner));

            foreach (KeyValuePair<Object, float> d in destroyQueue.Where(d => d.Value <= TimeNow + 0.0001f).ToList())
            {
                destroyQueue.Remove(d);
                if (Object.IsAlive(d.Key))
                {
                    DestroyNow(d.Key);
                }
            }

            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        /// <summary>Each canvas drawn by a camera spans the camera's view: a unit is a screen pixel from its centre.</summary>
        private static void LayCanvases()
        {
            foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>().Where(c => c.worldCamera != null))
            {
                Camera view = canvas.worldCamera;
                float unit = view.orthographicSize * 2f / ScreenHeight;
                // Every canvas with a worldCamera is laid over that camera, and it keeps its own
                // z. Unity does this only for a Screen Space - Camera canvas, which it places at
                // its plane distance in front of the camera. A World Space canvas in Unity keeps
                // its place.
                canvas.transform.position = new Vector3(view.transform.position.x, view.transform.position.y, canvas.transform.position.z);
                canvas.transform.localScale = new Vector3(unit, unit, 1f);
            }
        }

        /// <summary>
        /// The physics step: both objects of each overlapping pair of 2D colliders of which one is a
        /// trigger get OnTriggerStay2D with the other's collider.
        /// </summary>
        private static void SendTriggers()
        {
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Bounds boundsA = a.bounds, boundsB = b.bounds;
                    if ((a.isTrigger || b.isTrigger) && boundsA.min.x <= boundsB.max.x && boundsB.min.x <= boundsA.max.x && boundsA.min.y <= boundsB.max.y && boundsB.min.y <= boundsA.max.y)
                    {
                        // Only OnTriggerStay2D is sent here, never OnTriggerEnter2D or
                        // OnTriggerExit2D. No Rigidbody2D is needed on either object, unlike
                        // Unity, where one of the pair must have one.
                        Send(a.gameObject, "OnTriggerStay2D", b);
                        Send(b.gameObject, "OnTriggerStay2D", a);
                    }
                }
            }
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToList().SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>();
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed).ToList();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        /// <summary>Delivers an engine message (OnMouseDown, OnTriggerStay2D, ...) to the object.</summary>
        public static void Send(GameObject target, string message, params object[] args)
        {
            foreach (MonoBehaviour mb in target.components.OfType<MonoBehaviour>().ToList())
            {
                Call(mb, message, args);
            }
        }

        public static void LoadScene(string name)
        {
            Action build;
            if (!sceneBuilders.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in SceneObjects().Where(g => ((Transform)g.components[0]).parentTransform == null).ToList())
            {
                DestroyNow(go);
            }
            ActiveScene = name;
            build();
            SceneManager.RaiseLoaded(new Scene(name));
        }

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        /// <summary>The engine's OnApplicationPause to the active scripts: true going to the background, false coming back.</summary>
        public static void Pause(bool paused)
        {
            inBackground = paused;
            foreach (MonoBehaviour mb in Behaviours().ToList())
            {
                if (Object.IsAlive(mb) && mb.enabled && mb.owner.IsActiveInHierarchy())
                {
                    // Only OnApplicationPause is sent. On a phone, Unity also sends
                    // OnApplicationFocus when the game moves to or from the background.
                    Call(mb, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>What the engine does when the game quits: PlayerPrefs are written.</summary>
        public static void Quit()
        {
            // Unlike Unity, no OnApplicationQuit message reaches the scripts before the prefs are
            // written.
            PlayerPrefs.Save();
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int argc)
        {
            string key = type.FullName + ":" + name + ":" + argc;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
                if (found != null)
                {
                    break;
                }
            }
            methodCache[key] = found;
            return found;
        }

        internal static bool Call(MonoBehaviour target, string method, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m == null)
            {
                return false;
            }
            Guard(() =>
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine)
                {
                    StartCoroutine(target, routine);
                }
            });
            return true;
        }

        internal static void Call(Behaviour target, string method)
        {
            if (target is MonoBehaviour mb)
            {
                Call(mb, method, new object[0]);
            }
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (Object.IsAlive(mb) && mb.enabled && mb.owner.IsActiveInHierarchy())
                {
                    Call(mb, "OnEnable");
                }
            }
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToList())
            {
                if (!(c is MonoBehaviour mb) || !Object.IsAlive(mb))
                {
                    continue;
                }
                if (nowActive)
                {
                    if (!mb.awoken)
                    {
                        Wake(mb);
                    }
                    else if (mb.enabled)
                    {
                        Call(mb, "OnEnable");
                    }
                }
                else if (mb.awoken)
                {
                    if (mb.enabled)
                    {
                        Call(mb, "OnDisable");
                    }
                    StopCoroutines(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    ActivationChanged(child.gameObject, nowActive);
                }
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, TimeNow + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                bool active = go.IsActiveInHierarchy();
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.awoken && active && mb.enabled)
                    {
                        Call(mb, "OnDisable");
                    }
                    if (mb.awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                }
                Transform parent = go.transform.parentTransform;
                if (parent != null)
                {
                    parent.children.Remove(go.transform);
                }
                MarkDestroyed(go);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted.");
                    return;
                }
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.owner.IsActiveInHierarchy())
                    {
                        Call(mb, "OnDisable");
                    }
                    Call(mb, "OnDestroy");
                }
                c.owner.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        internal static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                MakeAsset(child.gameObject);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            if (FindMethod(target.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invocations.Add(new Invocation { Target = target, Method = method, At = TimeNow + delay });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.IsActiveInHierarchy())
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => ReferenceEquals(c.owner, owner)))
            {
                co.done = true;
            }
        }

        private static bool Ready(Coroutine co)
        {
            if (co.waitFor != null)
            {
                return !co.waitFor.keepWaiting;
            }
            if (co.waitForRoutine != null)
            {
                return co.waitForRoutine.done;
            }
            return co.resumeAt <= TimeNow + 0.0001f;
        }

        private static void Advance(Coroutine co)
        {
            co.waitFor = null;
            co.waitForRoutine = null;
            co.resumeAt = 0f;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool moved = false;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is WaitForSeconds w)
                {
                    co.resumeAt = TimeNow + w.seconds;
                }
                else if (current is WaitForEndOfFrame)
                {
                    co.atEndOfFrame = true;
                }
                else if (current is CustomYieldInstruction custom)
                {
                    co.waitFor = custom;
                }
                else if (current is Coroutine other)
                {
                    co.waitForRoutine = other;
                }
                else if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                else
                {
                    co.resumeAt = TimeNow + 0.0001f;
                }
                return;
            }
            co.done = true;
        }

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
                if (parent.gameObject.isAsset)
                {
                    MakeAsset(copy);
                }
            }
            else
            {
                copy.transform.localPosition = source.transform.position;
            }
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            if (rotation.HasValue)
            {
                copy.transform.rotation = rotation.Value;
            }
            if (copy.IsActiveInHierarchy())
            {
                ActivationChanged(copy, true);
            }
            return original is GameObject ? copy : (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            map[source] = copy;
            copy.SetActiveSilently(source.activeSelf);
            for (int i = 0; i < source.components.Count; i++)
            {
                Component from = source.components[i];
                Component to = i == 0 ? (from is RectTransform ? new RectTransform() : copy.transform) : (Component)Activator.CreateInstance(from.GetType(), true);
                to.owner = copy;
                if (i == 0)
                {
                    copy.components[0] = to;
                }
                else
                {
                    copy.components.Add(to);
                    if (from is Behaviour fb)
                    {
                        ((Behaviour)to).SetEnabledSilently(fb.enabled);
                    }
                }
                map[from] = to;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    // Public fields marked NonSerialized are copied as well, unlike Unity, which
                    // skips them.
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value is Object && map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Any other object, such as a plain class instance, is shared by reference with the
            // clone. Unity's serialisation gives the clone its own copy of a field holding a
            // Serializable class.
            return value;
        }
    }
}
