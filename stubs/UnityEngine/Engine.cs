// Stand-in for the Unity player loop: object registry, life-cycle messages, frame steps, deferred
// destroys, Instantiate, scenes and the frame thread's SynchronizationContext. The host and the
// tests drive it; the game never calls it directly.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> behaviours = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> toDestroy = new List<Object>();
        static List<Component> toStart = new List<Component>();
        static List<Component> toAwake;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static List<(string name, int handle, bool additive, Action after)> loads = new List<(string, int, bool, Action)>();
        static Dictionary<int, string> sceneNames = new Dictionary<int, string>();
        static List<Action> later = new List<Action>();
        static FrameContext context = new FrameContext();
        internal static Thread frameThread;
        static int activeScene, building = -2, nextScene;
        static bool quitting, running = true;
        static GameObject prefabRoot;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static Vector3 mousePosition;
        internal static bool[] mouse = new bool[3];

        const int Kept = -1;

        /// <summary>Forgets every object, scene, registration, tween, timer and input, for a new run.</summary>
        public static void Reset()
        {
            objects = new List<GameObject>();
            behaviours = new List<Component>();
            coroutines = new List<Coroutine>();
            toDestroy = new List<Object>();
            toStart = new List<Component>();
            toAwake = null;
            scenes = new Dictionary<string, Action>();
            resources = new Dictionary<string, Object>();
            loads.Clear();
            sceneNames.Clear();
            later = new List<Action>();
            context = new FrameContext();
            activeScene = nextScene = 0;
            building = -2;
            quitting = false;
            running = true;
            prefabRoot = null;
            keys.Clear();
            mouse = new bool[3];
            DG.Tweening.DOTween.tweens.Clear();
            UniRx.Async.UniTask.timers.Clear();
            PlayerPrefs.loadedFrom = null;
            Application.runDir.Value = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
            BFF.SceneLoader.controllers = null;
            Blowfire.Utility.Runtime.Message.GlobalMessage.Instance = new Blowfire.Utility.Runtime.Message.GlobalMessage();
            EnterFrameThread();
        }

        /// <summary>The calling thread steps the frames: its awaits resume in them, and only it may use PlayerPrefs.</summary>
        static void EnterFrameThread()
        {
            frameThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(context);
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void RegisterResource(string path, Object asset) => resources[path] = asset;

        internal static Object Load(string path) => resources.TryGetValue(path, out var o) ? o : null;

        /// <summary>An inactive root that is never activated: prefabs kept under it stay inert.</summary>
        public static Transform PrefabRoot
        {
            get
            {
                if (prefabRoot is null)
                {
                    prefabRoot = new GameObject("Prefabs") { active = false, scene = Kept };
                }
                return prefabRoot.transform;
            }
        }

        public static void PressKey(KeyCode key) => keys.Add(key);

        public static void SetMouse(Vector3 position, bool down, bool held, bool up)
        {
            mousePosition = position;
            mouse = new[] { down, held, up };
        }

        /// <summary>Clicks a button as a player would: only an enabled, interactable, active one.</summary>
        public static bool Click(Button button)
        {
            if (!button || !button.isActiveAndEnabled || !button.interactable)
            {
                return false;
            }
            EnterFrameThread();
            Guard(button.onClick.Invoke);
            return true;
        }

        /// <summary>One frame: Start, Update, timers, coroutines, LateUpdate, posted work, destroys, scene loads.</summary>
        public static bool Step(float deltaTime)
        {
            if (!running)
            {
                return false;
            }
            EnterFrameThread();
            Time.deltaTime = deltaTime;
            var starting = toStart.Where(c => c.awoken && !c.IsDead && Enabled(c)).ToList();
            foreach (var c in starting)
            {
                toStart.Remove(c);
                c.started = true;
                Send(c, "Start");
            }
            foreach (var c in behaviours.ToList())
            {
                if (c.started && !c.IsDead && Enabled(c))
                {
                    Send(c, "Update");
                }
            }
            UniRx.Async.UniTask.Tick(deltaTime);
            foreach (var c in coroutines.ToList())
            {
                c.Step(deltaTime);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var c in behaviours.ToList())
            {
                if (c.started && !c.IsDead && Enabled(c))
                {
                    Send(c, "LateUpdate");
                }
            }
            var now = later;
            later = new List<Action>();
            foreach (var a in now)
            {
                Guard(a);
            }
            context.Run();
            EndOfFrame();
            keys.Clear();
            mouse = new bool[3];
            return running;
        }

        /// <summary>Runs on the next frame, in the posted-work phase.</summary>
        internal static void Later(Action a) => later.Add(a);

        static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                var list = toDestroy;
                toDestroy = new List<Object>();
                foreach (var o in list)
                {
                    DestroyNow(o);
                }
            }
            // A quitting player loads no further scene: what is there now gets OnApplicationQuit.
            var pending = loads.Where(_ => !quitting).ToList();
            loads.Clear();
            foreach (var load in pending)
            {
                LoadNow(load.name, load.handle, load.additive, load.after);
            }
            if (quitting)
            {
                foreach (var c in behaviours.ToList())
                {
                    Send(c, "OnApplicationQuit");
                }
                foreach (var go in objects.Where(o => o.transform.parent is null).ToList())
                {
                    DestroyNow(go);
                }
                running = false;
            }
        }

        internal static void Quit() => quitting = true;

        static bool Enabled(Component c) => c is Behaviour b ? b.isActiveAndEnabled : c.go.activeInHierarchy;

        static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e);
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Finds a message method by name at any access level, the most derived first.</summary>
        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        static void Send(Component c, string message, object arg = null)
        {
            var m = Method(c.GetType(), message);
            if (m != null)
            {
                var ps = m.GetParameters();
                Guard(() => m.Invoke(c, ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) }));
            }
        }

        static object Convert(object arg, Type type)
        {
            if (arg == null || type.IsInstanceOfType(arg))
            {
                return arg ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
            }
            return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static void SendMessage(GameObject go, string method, object value)
        {
            bool found = false;
            foreach (var c in go.components.ToList())
            {
                if (Method(c.GetType(), method) != null)
                {
                    found = true;
                    Send(c, method, value);
                }
            }
            if (!found)
            {
                // A missing receiver is written with Debug.Log here, while Unity's SendMessage,
                // with its default RequireReceiver option, logs this as an error.
                Debug.Log("SendMessage " + method + " has no receiver!");
            }
        }

        internal static void Register(GameObject go)
        {
            go.scene = building >= 0 ? building : activeScene;
            objects.Add(go);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (go.activeInHierarchy)
            {
                Awake(c);
            }
            return c;
        }

        static void Awake(Component c)
        {
            if (toAwake != null)
            {
                toAwake.Add(c);
                return;
            }
            if (c.awoken || c.IsDead)
            {
                return;
            }
            c.awoken = true;
            if (c is Behaviour)
            {
                behaviours.Add(c);
                toStart.Add(c);
                Send(c, "Awake");
                Send(c, "OnApplicationPause", false);
            }
        }

        /// <summary>An object became active in the hierarchy: components that never woke wake now.</summary>
        internal static void Activated(GameObject go)
        {
            foreach (var c in go.components.ToList())
            {
                Awake(c);
            }
            foreach (var child in go.transform.children.ToList())
            {
                if (child.go.active)
                {
                    Activated(child.go);
                }
            }
        }

        internal static void SetParent(Transform t, Transform parent)
        {
            bool was = t.go.activeInHierarchy;
            t.parentT?.children.Remove(t);
            t.parentT = parent;
            parent?.children.Add(t);
            if (!was && t.go.activeInHierarchy)
            {
                Activated(t.go);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject || obj is Component)
            {
                toDestroy.Add(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj is Component c)
            {
                if (!c.dead)
                {
                    if (c.awoken)
                    {
                        Send(c, "OnDestroy");
                    }
                    c.dead = true;
                    c.go.components.Remove(c);
                }
                return;
            }
            var go = (GameObject)obj;
            if (go.dead)
            {
                return;
            }
            foreach (var comp in go.components.ToList())
            {
                if (comp.awoken && !comp.dead)
                {
                    Send(comp, "OnDestroy");
                }
            }
            foreach (var child in go.transform.children.ToList())
            {
                DestroyNow(child.go);
            }
            foreach (var comp in go.components)
            {
                comp.dead = true;
            }
            go.dead = true;
            go.transform.parentT?.children.Remove(go.transform);
            objects.Remove(go);
            behaviours.RemoveAll(b => b.go == go);
        }

        internal static void KeepOnLoad(Object target)
        {
            var t = target is GameObject g ? g.transform : (target as Component)?.transform;
            while (t?.parent != null)
            {
                t = t.parent;
            }
            if (t != null)
            {
                t.go.scene = Kept;
            }
        }

        internal static GameObject Find(string path)
        {
            // Leading slashes are trimmed, so "/A/B" matches a B under any object named A, whereas
            // a leading slash in Unity's GameObject.Find requires A to be a root.
            var parts = path.Trim('/').Split('/');
            foreach (var go in objects)
            {
                if (go.name == parts[parts.Length - 1] && go.activeInHierarchy && go != prefabRoot)
                {
                    var t = go.transform;
                    int i = parts.Length - 2;
                    while (i >= 0 && t.parent != null && t.parent.go.name == parts[i])
                    {
                        t = t.parent;
                        i--;
                    }
                    if (i < 0)
                    {
                        return go;
                    }
                }
            }
            return null;
        }

        internal static IEnumerable<T> InChildren<T>(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                yield break;
            }
            foreach (var c in go.components.ToList())
            {
                if (!c.dead && c is T t)
                {
                    yield return t;
                }
            }
            foreach (var child in go.transform.children.ToList())
            {
                foreach (var t in InChildren<T>(child.go))
                {
                    yield return t;
                }
            }
        }

        /// <summary>Copies a hierarchy with its components; references inside the copy point at the copies.</summary>
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace)
        {
            var srcRoot = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = Clone(srcRoot, map, pairs);
            root.name = srcRoot.name + "(Clone)";
            foreach (var (src, dst) in pairs)
            {
                for (var t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                {
                    foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly))
                    {
                        // Fields holding a UnityEvent are not copied, so the clone keeps the
                        // events its constructor made and loses listeners set up on the original,
                        // while Unity's Instantiate copies an event's persistent listeners.
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !typeof(Events.UnityEvent).IsAssignableFrom(f.FieldType))
                        {
                            f.SetValue(dst, Remap(f.GetValue(src), map));
                        }
                    }
                }
                if (src is Behaviour b)
                {
                    ((Behaviour)dst).enabled = b.enabled;
                }
            }
            var world = srcRoot.transform.position;
            root.transform.parentT = parent;
            parent?.children.Add(root.transform);
            if (worldSpace)
            {
                root.transform.position = world;
            }
            if (root.activeInHierarchy)
            {
                Activated(root);
            }
            return map[original];
        }

        static GameObject Clone(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in src.transform.children)
            {
                var cg = Clone(child.go, map, pairs);
                cg.transform.parentT = go.transform;
                go.transform.children.Add(cg.transform);
            }
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var copy) ? copy : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++)
                    {
                        arr.SetValue(Remap(arr.GetValue(i), map), i);
                    }
                    return arr;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l)
                    {
                        list.Add(Remap(item, map));
                    }
                    return list;
                default:
                    return value;
            }
        }

        internal static int LoadScene(string name, bool additive, Action after = null)
        {
            int handle = ++nextScene;
            sceneNames[handle] = name;
            loads.Add((name, handle, additive, after));
            return handle;
        }

        static void LoadNow(string name, int handle, bool additive, Action after)
        {
            if (!additive)
            {
                foreach (var go in objects.Where(o => o.transform.parent is null && o.scene != Kept).ToList())
                {
                    DestroyNow(go);
                }
                activeScene = handle;
            }
            // A non-additive load has already destroyed the current roots and switched the active
            // handle before this check, so an unknown name leaves only the kept objects, and the
            // message goes to Debug.Log; Unity logs an error for such a name and keeps the loaded
            // scene.
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            toAwake = new List<Component>();
            building = handle;
            try
            {
                Guard(build);
            }
            finally
            {
                building = -2;
                var queued = toAwake;
                toAwake = null;
                foreach (var c in queued)
                {
                    if (c.go.activeInHierarchy)
                    {
                        Awake(c);
                    }
                }
            }
            if (after != null)
            {
                Guard(after);
            }
        }

        internal static void UnloadScene(int handle)
        {
            toDestroy.AddRange(objects.Where(o => o.transform.parent is null && o.scene == handle));
        }

        internal static string SceneName(int handle) => sceneNames.TryGetValue(handle, out var n) ? n : null;

        /// <summary>An object from the roots by path "A/B#2/C" ("#N": the N-th same-named sibling), inactive ones too.</summary>
        public static GameObject FindPath(string path)
        {
            IEnumerable<Transform> level = objects.Where(o => o.transform.parent is null && o != prefabRoot).Select(o => o.transform);
            Transform found = null;
            foreach (var part in path.Trim('/').Split('/'))
            {
                var bits = part.Split('#');
                int n = bits.Length > 1 ? int.Parse(bits[1]) : 1;
                found = level.Where(t => t.go.name == bits[0]).Skip(n - 1).FirstOrDefault();
                if (found is null)
                {
                    return null;
                }
                level = found.children;
            }
            return found?.go;
        }

        /// <summary>What a player sees of an object and its active children (every root when null), the first with its world position when asked.</summary>
        public static string Describe(GameObject root, bool position = false)
        {
            var sb = new StringBuilder();
            var roots = root != null ? new[] { root } : objects.Where(o => o.transform.parent is null && o != prefabRoot).ToArray();
            foreach (var r in roots)
            {
                Describe(r, 0, sb, position);
            }
            return sb.ToString();
        }

        static void Describe(GameObject go, int depth, StringBuilder sb, bool position = false)
        {
            if (!go.active)
            {
                return;
            }
            sb.Append(' ', depth * 2).Append(go.name);
            if (position)
            {
                var p = go.transform.position;
                sb.Append(string.Format(CultureInfo.InvariantCulture, " pos=({0:0.00}, {1:0.00})", p.x, p.y));
            }
            foreach (var c in go.components)
            {
                switch (c)
                {
                    case TMPro.TMP_Text t:
                        sb.Append(" text=\"").Append(t.text).Append('"');
                        break;
                    case Slider s:
                        sb.Append(" slider=").Append(s.value).Append('/').Append(s.maxValue);
                        break;
                    case Image i when i.fillAmount != 1:
                        sb.Append(" fill=").Append(i.fillAmount.ToString("0.##"));
                        break;
                    case Button b:
                        sb.Append(b.isActiveAndEnabled && b.interactable ? " [button]" : " [button off]");
                        break;
                    case Animator a when a.ints.Count > 0:
                        sb.Append(" animator{").Append(string.Join(",", a.ints.Select(p => p.Key + "=" + p.Value))).Append('}');
                        break;
                    case AudioSource a:
                        sb.Append(a.isPlaying ? " [audio playing]" : " [audio stopped]").Append(a.lastPlayed != null ? " played=" + a.lastPlayed.name : "");
                        break;
                }
            }
            sb.AppendLine();
            foreach (var child in go.transform.children)
            {
                Describe(child.go, depth + 1, sb);
            }
        }

        /// <summary>The frame thread's context: awaits resume in the posted-work phase of a frame.</summary>
        sealed class FrameContext : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));

            public override void Send(SendOrPostCallback d, object state) => d(state);

            public override SynchronizationContext CreateCopy() => this;

            internal void Run()
            {
                for (int n = queue.Count; n > 0 && queue.TryDequeue(out var work); n--)
                {
                    Guard(() => work.Item1(work.Item2));
                }
            }
        }
    }
}
