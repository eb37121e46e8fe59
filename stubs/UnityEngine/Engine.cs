// Stand-in for the Unity engine's player loop, with Time, Input, Resources, Application and Debug.
// The class Engine is this stand-in's own host part, not Unity's: the host registers scenes and
// prefabs by name, loads a scene, steps frames and reads the live objects through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<KeyValuePair<double, Action>> timers = new List<KeyValuePair<double, Action>>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        internal static bool buildingAssets, deferAwake;
        static readonly List<string> pendingScenes = new List<string>();

        /// <summary>Set by Application.Quit: the host's loop ends.</summary>
        public static bool quit;

        /// <summary>The live objects, children included.</summary>
        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>The objects that build makes are assets: no script of theirs runs.</summary>
        public static void RegisterPrefab(string name, Func<GameObject> build)
        {
            buildingAssets = true;
            try { prefabs[name] = build(); }
            finally { buildingAssets = false; }
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad and builds the named scene;
        /// its scripts awake once all of it is built.</summary>
        public static void LoadScene(string name)
        {
            Console.WriteLine("scene: " + name);
            foreach (GameObject o in objects.ToArray())
                if (!o.destroyed && o.transform.parent == null && !o.keptOnLoad) DestroyNow(o);
            deferAwake = true;
            try { scenes[name](); }
            finally { deferAwake = false; }
            foreach (GameObject o in objects.ToArray()) if (o.transform.parent == null) Awaken(o);
        }

        /// <summary>Empties the world, the registries and the clock: a test's fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToArray()) DestroyNow(o);
            scenes.Clear(); prefabs.Clear(); timers.Clear(); destroyQueue.Clear();
            pendingScenes.Clear(); quit = false;
            Time.timeScale = 1; Time.timeAsDouble = 0; Time.frameCount = 0;
            Input.keys.Clear(); Input.mousePosition = Vector3.zero;
            InControl.InputManager.Reset();
            PhotonNetwork.offlineMode = PhotonNetwork.inRoom = false;
        }

        /// <summary>One frame of the given length: Start, FixedUpdate and the physics step (not
        /// while time stands still), Update, coroutines and delayed calls, LateUpdate, destroys and
        /// the scene loads asked for.</summary>
        public static void Step(float seconds)
        {
            Time.frameCount++;
            // Unity caps deltaTime at Time.maximumDeltaTime, but here any frame length passes
            // through, scaled only by timeScale. One long Step therefore moves the clock, timers,
            // coroutines and physics by the whole of it.
            Time.deltaTime = seconds * Time.timeScale;
            Time.timeAsDouble += Time.deltaTime;
            List<MonoBehaviour> scripts = objects.SelectMany(ScriptsOf)
                .OrderBy(s => s.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0).ToList();
            foreach (MonoBehaviour s in scripts)
                if (Runs(s) && !s.started) { s.started = true; Send(s, "Start"); }
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run exactly once per Step, with the frame's
                // scaled deltaTime. Unity instead runs them zero or more times per frame at the
                // fixed timestep Time.fixedDeltaTime.
                ForEach(scripts, "FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            ForEach(scripts, "Update");
            foreach (MonoBehaviour s in scripts)
                foreach (Coroutine c in s.coroutines.ToArray())
                    if (Runs(s) && s.coroutines.Contains(c) && Time.frameCount >= c.resumeFrame && Time.timeAsDouble >= c.resumeTime - 1e-6)
                    {
                        c.Advance();
                        if (c.done) s.coroutines.Remove(c);
                    }
            foreach (KeyValuePair<double, Action> timer in timers.ToArray())
                if (Time.timeAsDouble >= timer.Key - 1e-6 && timers.Remove(timer)) timer.Value();
            ForEach(scripts, "LateUpdate");
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            foreach (string scene in pendingScenes.ToArray()) LoadScene(scene);
            pendingScenes.Clear();
        }

        static bool Runs(MonoBehaviour s) { return s.enabled && s.awoken && !s.destroyed && s.gameObject.activeInHierarchy; }

        static void ForEach(List<MonoBehaviour> scripts, string message)
        {
            foreach (MonoBehaviour s in scripts) if (Runs(s) && s.started) Send(s, message);
        }

        /// <summary>Calls the script's method of that name, private ones too, if it has one.</summary>
        internal static void Send(MonoBehaviour script, string message, params object[] args)
        {
            string key = script.GetType().FullName + "." + message + "/" + args.Length;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                for (Type t = script.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            if (method != null) method.Invoke(script, args);
        }

        /// <summary>Sends the message to every awake script of every active object.</summary>
        internal static void SendToAll(string message)
        {
            foreach (MonoBehaviour s in objects.SelectMany(ScriptsOf).ToList())
                if (s.awoken && !s.destroyed && s.gameObject.activeInHierarchy) Send(s, message);
        }

        internal static MonoBehaviour[] ScriptsOf(GameObject o) { return o.components.OfType<MonoBehaviour>().ToArray(); }

        internal static void Awaken(GameObject o)
        {
            if (o.isAsset || o.destroyed || !o.activeInHierarchy) return;
            foreach (MonoBehaviour s in ScriptsOf(o))
                if (!s.awoken) { s.awoken = true; Send(s, "Awake"); }
            foreach (Transform child in o.transform.children.ToArray()) Awaken(child.gameObject);
        }

        internal static void StopCoroutines(GameObject o)
        {
            foreach (MonoBehaviour s in ScriptsOf(o)) s.coroutines.Clear();
            foreach (Transform child in o.transform.children) StopCoroutines(child.gameObject);
        }

        internal static void Later(MonoBehaviour owner, float seconds, Action action)
        {
            timers.Add(new KeyValuePair<double, Action>(Time.timeAsDouble + seconds, () => { if ((object)owner == null || !owner.destroyed) action(); }));
        }

        internal static void Destroy(Object obj, float seconds)
        {
            if ((object)obj == null) return;
            if (seconds > 0) Later(null, seconds, () => destroyQueue.Add(obj));
            else destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            StopCoroutines(go);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            objects.Remove(go);
        }

        internal static void LoadLater(string scene) { pendingScenes.Add(scene); }

        internal static GameObject Clone(GameObject original, Action<Transform> place)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, copies);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is GameObject || pair.Key is Transform) continue;
                for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly) f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), copies));
            }
            if (place != null) place(copy.transform);
            Awaken(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> copies)
        {
            bool assets = buildingAssets;
            buildingAssets = false;
            GameObject copy = new GameObject(original.name);
            buildingAssets = assets;
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.activeSelfValue = original.activeSelfValue;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = copy;
                copy.components.Add(cc);
                copies[c] = cc;
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, copies);
                childCopy.transform.parent = copy.transform;
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
            }
            return copy;
        }

        /// <summary>References into the copied hierarchy become the copies; arrays and
        /// [Serializable] classes are copied by value.</summary>
        static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            Object unityObject = value as Object;
            if ((object)unityObject != null) return copies.TryGetValue(unityObject, out Object copy) ? copy : value;
            Array array = value as Array;
            if (array != null)
            {
                Array arrayCopy = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(CopyValue(array.GetValue(i), copies), i);
                return arrayCopy;
            }
            if (value == null || !value.GetType().IsClass || !value.GetType().IsDefined(typeof(SerializableAttribute), false) || value is string) return value;
            object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(clone, CopyValue(f.GetValue(value), copies));
            return clone;
        }
    }

    public static class Time
    {
        internal static double timeAsDouble;
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)timeAsDouble; } }
        public static float timeScale = 1;
        public static int frameCount { get; internal set; }
    }

    /// <summary>Keys and mouse buttons are held by name; the host holds and releases them and sets
    /// the mouse.</summary>
    public static class Input
    {
        public static readonly HashSet<string> keys = new HashSet<string>();
        public static Vector3 mousePosition;
        /// <summary>
        /// A name that was never held gives false here, unlike Unity, which throws an
        /// ArgumentException for a key name it does not know.
        /// </summary>
        public static bool GetKey(string name) { return keys.Contains(name); }
    }

    public static class Resources
    {
        /// <summary>The prefab that the host registered under that name.</summary>
        public static Object Load(string path)
        {
            GameObject prefab;
            return Engine.prefabs.TryGetValue(path, out prefab) ? prefab : null;
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Engine.LoadLater(name); }
        /// <summary>Prints the address: there is no browser here.</summary>
        public static void OpenURL(string url) { Console.WriteLine("open URL: " + url); }
        public static void Quit() { Console.WriteLine("quit"); Engine.quit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }
}
