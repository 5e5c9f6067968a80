// Stand-in for the Unity engine's player loop (not the engine): scenes in build order, the lifecycle
// (Awake, Start, Update, coroutines, Destroy), Instantiate, plain rigidbody motion, contact messages,
// and the input that whoever drives the game sets. The player program and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static TextWriter Out = Console.Out;
        public static bool QuitRequested;
        public static readonly List<Exception> Errors = new List<Exception>();
        public static event Action<Scene> SceneLoaded;

        internal static bool building;
        internal static Scene activeScene;
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly HashSet<string> nextButtons = new HashSet<string>(), nextKeys = new HashSet<string>();
        static int? pendingScene;

        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            scenes.Clear();
            Errors.Clear();
            nextButtons.Clear();
            nextKeys.Clear();
            Input.axes.Clear();
            pendingScene = null;
            QuitRequested = false;
            Time.time = 0f;
            Time.frameCount = 0;
            PlayerPrefs.Reload();
        }

        public static void AddScene(string name, Action build) { scenes.Add((name, build)); }

        internal static void RequestScene(int index)
        {
            // Throws for an index outside the build, and a name not in the build becomes index -1
            // and throws the same way; Unity logs an error instead. The load itself waits until
            // the end of the current Frame.
            if (index < 0 || index >= scenes.Count) throw new ArgumentException("Scene " + index + " is not in the build.");
            pendingScene = index;
        }

        internal static void RequestScene(string name) { RequestScene(scenes.FindIndex(s => s.name == name)); }

        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.Where(g => !g.transform.root.gameObject.kept).ToArray()) DestroyNow(go);
            activeScene = new Scene(scenes[index].name, index);
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            // Raised before the new scene's behaviours get Awake, whereas Unity sends sceneLoaded
            // after Awake and OnEnable.
            SceneLoaded?.Invoke(activeScene);
            foreach (GameObject go in objects.ToArray()) if (go.activeInHierarchy) Awaken(go);
        }

        /// <summary>Marks a hierarchy built for a scene as a prefab: kept outside the scene, never run.</summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (Transform t in Hidden(root.transform).Prepend(root.transform))
            {
                t.gameObject.isPrefab = true;
                objects.Remove(t.gameObject);
            }
            return root;
        }

        static IEnumerable<Transform> Hidden(Transform t) { return t.children.SelectMany(c => Hidden(c).Prepend(c)); }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed); }
        public static IEnumerable<GameObject> Roots() { return Live().Where(g => g.transform.parent == null); }

        public static void Press(string button) { nextButtons.Add(button); }
        public static void Key(string name) { nextKeys.Add(name); }
        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }

        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += FrameTime;
            Input.buttons.Clear();
            Input.keys.Clear();
            Input.buttons.UnionWith(nextButtons);
            Input.keys.UnionWith(nextKeys);
            nextButtons.Clear();
            nextKeys.Clear();
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) rb.Step(FrameTime);
            for (int pass = 0; pass < 10; pass++)
            {
                MonoBehaviour[] fresh = Running().Where(b => !b.started).ToArray();
                if (fresh.Length == 0) break;
                foreach (MonoBehaviour b in fresh)
                    if (!b.started && Runs(b))
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
            }
            foreach (MonoBehaviour b in Running().Where(b => b.started).ToArray())
                if (Runs(b)) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (c.startFrame != Time.frameCount && Time.time >= c.resumeAt - 1e-5f) Step(c);
            }
            foreach (var d in destroys.Where(d => d.time <= Time.time + 1e-5f).ToArray())
            {
                destroys.Remove(d);
                // A Transform given to Destroy is dropped silently here, where Unity logs an error
                // instead.
                if (d.obj is GameObject go) DestroyNow(go);
                else if (d.obj is Component c && !(c is Transform))
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            if (pendingScene.HasValue)
            {
                int index = pendingScene.Value;
                pendingScene = null;
                LoadScene(index);
            }
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());
        }

        static bool Runs(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        internal static void Awaken(GameObject go)
        {
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>()) Awaken(b);
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (b.awoken || b.gameObject.isPrefab) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Out.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine, startFrame = Time.frameCount };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            // Any other yielded value, a Coroutine returned by StartCoroutine included, resumes
            // the routine on the next frame; Unity would wait for that nested coroutine to finish.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        internal static void ScheduleDestroy(Object obj, float time) { destroys.Add((obj, time)); }

        /// <summary>
        /// No OnDisable or OnDestroy is sent to the behaviours of a destroyed object, unlike Unity.
        /// </summary>
        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            go.transform.parentField?.children.Remove(go.transform);
            objects.Remove(go);
            coroutines.RemoveAll(c => c.owner.gameObject == (object)go);
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            foreach (var pair in map.Where(p => p.Key is MonoBehaviour))
                CopyFields((MonoBehaviour)pair.Key, (MonoBehaviour)pair.Value, map);
            if (clone.activeInHierarchy) Awaken(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform, true) { tag = source.tag, activeField = source.activeField };
            go.transform.CopyLayout(source.transform);
            go.transform.parentField = parent;
            parent?.children.Add(go.transform);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                Component copy = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType()) : c.CloneFor(go);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(MonoBehaviour from, MonoBehaviour to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        /// <summary>Finds by name or path ("a/b/c", its first part at any depth), active objects only unless asked.</summary>
        public static GameObject Find(string path, bool includeInactive)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject go in Live().Where(g => g.name == parts[0]).ToArray())
            {
                Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
                if (t != null && (includeInactive || t.gameObject.activeInHierarchy)) return t.gameObject;
            }
            return null;
        }

        public static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        /// <summary>OnTriggerEnter (or Exit) to the behaviours of both objects, each given the other's collider.</summary>
        public static void Trigger(GameObject a, GameObject b, bool exit)
        {
            string message = exit ? "OnTriggerExit" : "OnTriggerEnter";
            Contact(a, message, ColliderOf(b));
            Contact(b, message, ColliderOf(a));
        }

        /// <summary>OnCollisionEnter to both objects; a moving body that meets a still one comes to rest on it.</summary>
        public static void Collide(GameObject a, GameObject b, float speed)
        {
            Rigidbody ra = a.GetComponent<Rigidbody>(), rb = b.GetComponent<Rigidbody>();
            bool aMoves = ra && !ra.isKinematic, bMoves = rb && !rb.isKinematic;
            if (aMoves && !bMoves) ra.Rest();
            if (bMoves && !aMoves) rb.Rest();
            Contact(a, "OnCollisionEnter", new Collision(b, new Vector3(0f, speed, 0f)));
            Contact(b, "OnCollisionEnter", new Collision(a, new Vector3(0f, -speed, 0f)));
        }

        static Collider ColliderOf(GameObject go) { return go.GetComponent<Collider>() ?? go.AddComponent<Collider>(); }

        static void Contact(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b || !go) continue;
                Send(b, message, arg);
                Send(b, message);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        public Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return Engine.activeScene; }
    }
}
