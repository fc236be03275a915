// Stand-in for the Unity engine's player loop: scenes, prefabs, life-cycle messages, coroutines,
// simulated time, simple box physics, animation events and one frame's input, driven by the
// example host and the tests. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Where printed lines go; every line is also kept in Lines.</summary>
        public static TextWriter Out = Console.Out;
        public static readonly List<string> Lines = new List<string>();
        public const float DeltaTime = 0.02f;
        static int FrameCount;
        public static float Now { get; private set; }
        public static bool QuitRequested { get; internal set; }
        internal static bool PointerOverUI;

        static readonly List<(string Name, Action Build)> Scenes = new List<(string, Action)>();
        static readonly List<GameObject> LiveObjects = new List<GameObject>();
        static readonly List<Transform> Roots = new List<Transform>(), PrefabRoots = new List<Transform>();
        static readonly List<GameObject> Built = new List<GameObject>();
        static readonly HashSet<GameObject> Dying = new HashSet<GameObject>();
        static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<MonoBehaviour> PendingStarts = new List<MonoBehaviour>();
        static readonly List<(float At, Object Target)> DestroyQueue = new List<(float, Object)>();
        static readonly List<(float At, Animator Animator, string Method)> AnimationEvents = new List<(float, Animator, string)>();
        static HashSet<(Collider, Collider)> Contacts = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<Action> Callbacks = new List<Action>();
        static bool building, prefabMode;
        static int pendingLoad = -1;
        static AsyncOperation pendingAsync;
        internal static Scene ActiveScene;

        public static IEnumerable<GameObject> Live => LiveObjects.Where(g => !g.destroyed).ToList();
        public static int SceneCount => Scenes.Count;

        public static void Print(string line)
        {
            Lines.Add(line);
            Out.WriteLine(line);
        }

        // ---- host API -------------------------------------------------------------------------

        /// <summary>Forgets every object, scene, coroutine, saved value and service state.</summary>
        public static void Reset()
        {
            foreach (var g in LiveObjects.ToList())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            foreach (var list in new IList[] { Callbacks, Scenes, LiveObjects, Roots, PrefabRoots, Built, Coroutines, PendingStarts, DestroyQueue, AnimationEvents, Lines })
            {
                list.Clear();
            }
            Dying.Clear();
            Contacts.Clear();
            SceneManager.ClearHandlers();
            PlayerPrefs.DeleteAll();
            Input.Clear();
            Random.Source = new System.Random(1);
            GooglePlayGames.PlayGamesPlatform.ResetService();
            FrameCount = 0;
            Now = 0;
            QuitRequested = false;
            pendingLoad = -1;
            pendingAsync = null;
        }

        /// <summary>Registers a scene in build order; build creates its objects.</summary>
        public static void AddScene(string name, Action build) => Scenes.Add((name, build));

        /// <summary>Builds a prefab: objects made inside live outside every scene.</summary>
        public static GameObject MakePrefab(Func<GameObject> build)
        {
            prefabMode = true;
            try
            {
                return build();
            }
            finally
            {
                prefabMode = false;
            }
        }

        public static void Start() => LoadNow(0);

        public static void Frame(Action hostAction = null)
        {
            FrameCount++;
            Now += DeltaTime;
            StepPhysics();
            foreach (var callback in Callbacks.ToList())
            {
                Callbacks.Remove(callback);
                Guard(callback);
            }
            RunStarts();
            if (hostAction != null)
            {
                Guard(hostAction);
            }
            Broadcast("Update");
            StepCoroutines(false);
            Broadcast("LateUpdate");
            foreach (var e in AnimationEvents.Where(e => e.At <= Now + 1e-4f).ToList())
            {
                AnimationEvents.Remove(e);
                if (e.Animator && e.Animator.gameObject.activeInHierarchy)
                {
                    e.Animator.gameObject.SendMessage(e.Method);
                }
            }
            StepCoroutines(true);
            foreach (var d in DestroyQueue.Where(d => d.At <= Now + 1e-4f).ToList())
            {
                DestroyQueue.Remove(d);
                DestroyNow(d.Target);
            }
            Input.Clear();
            PointerOverUI = false;
            if (pendingAsync != null)
            {
                pendingAsync.progress = 0.9f;
                if (pendingAsync.allowSceneActivation)
                {
                    var op = pendingAsync;
                    pendingAsync = null;
                    LoadNow(op.sceneIndex);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            if (pendingLoad >= 0)
            {
                int index = pendingLoad;
                pendingLoad = -1;
                LoadNow(index);
            }
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < (int)Math.Round(seconds / DeltaTime) && !QuitRequested; i++)
            {
                Frame();
            }
        }

        /// <summary>Mouse button 0 goes down at a screen point (the world's x and z).</summary>
        public static void Tap(float x, float y)
        {
            Input.Press(new Vector3(x, y, 0));
            Frame();
        }

        public static void Key(string key)
        {
            Input.KeysDown.Add(key);
            Frame();
        }

        /// <summary>Clicks a UI object's Button; false when no active object has that name.</summary>
        public static bool Click(string name)
        {
            GameObject target = GameObject.Find(name);
            if (!target || !target.GetComponent<Button>())
            {
                return false;
            }
            PointOverUI();
            Frame(() =>
            {
                var button = target.GetComponent<Button>();
                if (button && button.isActiveAndEnabled && button.interactable && Reachable(button.targetGraphic))
                {
                    button.onClick.Invoke();
                }
            });
            return true;
        }

        public static bool Press(string name) => Pointer(name, true);
        public static bool Release(string name) => Pointer(name, false);

        static bool Pointer(string name, bool down)
        {
            GameObject target = GameObject.Find(name);
            if (!target)
            {
                return false;
            }
            if (down)
            {
                PointOverUI();
            }
            else
            {
                PointerOverUI = true;
            }
            Frame(() =>
            {
                if (!target.activeInHierarchy || !Reachable(target.GetComponent<Graphic>()))
                {
                    return;
                }
                var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
                foreach (var c in target.components.ToList())
                {
                    if (down && c is IPointerDownHandler d)
                    {
                        d.OnPointerDown(data);
                    }
                    else if (!down && c is IPointerUpHandler u)
                    {
                        u.OnPointerUp(data);
                    }
                }
            });
            return true;
        }

        static void PointOverUI()
        {
            PointerOverUI = true;
            Input.Press(new Vector3(-10000, -10000, 0));
        }

        static bool Reachable(Graphic graphic) => graphic == null || graphic.raycastTarget;

        /// <summary>Runs an editor [ContextMenu] item of an object, active or not.</summary>
        public static bool Menu(string name, string item)
        {
            foreach (var g in Live.Where(g => g.name == name))
            {
                foreach (var b in g.components.OfType<MonoBehaviour>())
                {
                    var m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(x => x.GetCustomAttribute<ContextMenu>()?.itemName == item);
                    if (m != null)
                    {
                        Guard(() => m.Invoke(b, null));
                        return true;
                    }
                }
            }
            return false;
        }

        public static void Focus(bool focus)
        {
            foreach (var b in Behaviours().Where(b => b.isActiveAndEnabled))
            {
                Call(b, "OnApplicationFocus", focus);
            }
        }

        // ---- objects --------------------------------------------------------------------------

        internal static void Register(GameObject g)
        {
            g.isPrefab = prefabMode;
            if (!prefabMode)
            {
                LiveObjects.Add(g);
                if (building)
                {
                    Built.Add(g);
                }
            }
        }

        /// <summary>Runs a service's answer on the next frame, as plug-ins answer on the main thread.</summary>
        internal static void Later(Action callback) => Callbacks.Add(callback);

        internal static void AddRoot(Transform t) => RootsOf(t).Add(t);
        internal static List<Transform> RootsOf(Transform t) => t.go.isPrefab ? PrefabRoots : Roots;

        internal static IEnumerable<Transform> Hierarchy(Transform t) =>
            new[] { t }.Concat(t.children.ToList().SelectMany(Hierarchy));

        static IEnumerable<MonoBehaviour> Behaviours() =>
            LiveObjects.ToList().Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());

        static bool IsDying(GameObject g)
        {
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                if (Dying.Contains(t.go))
                {
                    return true;
                }
            }
            return false;
        }

        internal static void ComponentAdded(Component c)
        {
            if (!c.go.isPrefab && !building && c is MonoBehaviour b && c.go.activeInHierarchy)
            {
                Wake(b);
            }
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.destroyed)
            {
                Call(b, "OnEnable");
                if (!b.started && !PendingStarts.Contains(b))
                {
                    PendingStarts.Add(b);
                }
            }
        }

        internal static void Activated(GameObject g)
        {
            if (g.isPrefab || building)
            {
                return;
            }
            foreach (var b in Hierarchy(g.transform).Where(t => t.go.activeInHierarchy)
                .SelectMany(t => t.go.components.OfType<MonoBehaviour>()).ToList())
            {
                Wake(b);
            }
        }

        internal static void Deactivated(GameObject g)
        {
            if (g.isPrefab)
            {
                return;
            }
            var objects = Hierarchy(g.transform).Select(t => t.go).Where(o => o == g || o.active).ToList();
            foreach (var b in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (b.awoken && b.enabled)
                {
                    Call(b, "OnDisable");
                }
            }
            StopCoroutines(c => objects.Contains(c.owner.go));
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour m && m.awoken && !m.go.isPrefab && m.go.activeInHierarchy)
            {
                if (m.enabled)
                {
                    Wake(m);
                }
                else
                {
                    Call(m, "OnDisable");
                }
            }
        }

        internal static void Keep(Object target)
        {
            GameObject g = target is Component c ? c.go : target as GameObject;
            Transform t = g.transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            t.go.kept = true;
        }

        internal static void Destroy(Object target, float delay)
        {
            if (!target)
            {
                return;
            }
            if (delay <= 0 && target is GameObject g)
            {
                Dying.Add(g);
            }
            DestroyQueue.Add((Now + delay, target));
        }

        static void DestroyNow(Object target)
        {
            if (!target)
            {
                return;
            }
            if (target is GameObject g)
            {
                bool wasActive = g.activeInHierarchy;
                var objects = Hierarchy(g.transform).Select(t => t.go).ToList();
                var behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
                foreach (var b in behaviours.Where(b => wasActive && b.awoken && b.enabled && b.go.activeInHierarchy))
                {
                    Call(b, "OnDisable");
                }
                foreach (var b in behaviours.Where(b => b.awoken))
                {
                    Call(b, "OnDestroy");
                }
                g.transform.Siblings.Remove(g.transform);
                foreach (var o in objects)
                {
                    o.destroyed = true;
                    o.components.ForEach(c => c.destroyed = true);
                    LiveObjects.Remove(o);
                    Dying.Remove(o);
                }
                StopCoroutines(c => objects.Contains(c.owner.go));
            }
            else if (target is Component c)
            {
                if (c is MonoBehaviour b && b.awoken)
                {
                    if (b.enabled && b.go.activeInHierarchy)
                    {
                        Call(b, "OnDisable");
                    }
                    Call(b, "OnDestroy");
                    StopCoroutines(x => x.owner == b);
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                target.destroyed = true;
            }
        }

        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(original, null, map);
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
            {
                RemapFields(c, map);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy)
            {
                Activated(copy);
            }
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = source.tag;
            copy.active = source.active;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)c.CloneShallow();
                foreach (var f in Fields(clone.GetType()).Where(f => f.IsNotSerialized))
                {
                    f.SetValue(clone, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
                clone.go = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children.ToList())
            {
                CloneTree(child.go, copy.transform, map);
            }
            return copy;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        static void RemapFields(object target, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(target.GetType()).Where(f => !f.IsNotSerialized))
            {
                f.SetValue(target, Remap(f.GetValue(target), map));
            }
        }

        /// <summary>Copies serialized data the way a prefab copy does: references into the copied
        /// hierarchy point at the copies, arrays, lists and serializable classes are copied.</summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var copy) ? copy : o;
                case string _:
                    return value;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(Remap(a.GetValue(i), map), i);
                    }
                    return array;
            }
            Type type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                var copyList = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                {
                    copyList.Add(Remap(item, map));
                }
                return copyList;
            }
            if (type.IsValueType && !type.IsPrimitive && !type.IsEnum && type.Assembly != typeof(object).Assembly)
            {
                RemapFields(value, map);
                return value;
            }
            if (type.IsClass && type.IsSerializable && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type))
            {
                object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                RemapFields(clone, map);
                return clone;
            }
            return value;
        }

        // ---- messages -------------------------------------------------------------------------

        /// <summary>Calls a message method found by name, private and inherited too; an exception is
        /// logged and the run goes on, as the engine does.</summary>
        internal static bool Call(object target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!Methods.TryGetValue(key, out var method))
            {
                for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                }
                Methods[key] = method;
            }
            if (method == null)
            {
                return false;
            }
            Guard(() => method.Invoke(target, args));
            return true;
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
                Debug.LogError($"{e.GetType().Name}: {e.Message} {where}");
            }
        }

        static void Broadcast(string message)
        {
            foreach (var b in Behaviours())
            {
                if (b.started && b.isActiveAndEnabled && !IsDying(b.go))
                {
                    Call(b, message);
                }
            }
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var b in PendingStarts.ToList())
                {
                    if (b.destroyed)
                    {
                        PendingStarts.Remove(b);
                    }
                    else if (b.isActiveAndEnabled && !IsDying(b.go))
                    {
                        PendingStarts.Remove(b);
                        b.started = true;
                        Call(b, "Start");
                        any = true;
                    }
                }
            }
        }

        // ---- coroutines -----------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            Coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var c in Coroutines.Where(which))
            {
                c.done = true;
            }
        }

        static void Resume(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved = false;
                Guard(() => moved = top.MoveNext());
                if (!moved)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitFor = top.Current;
                c.yieldedFrame = FrameCount;
                if (c.waitFor is WaitForSeconds w)
                {
                    c.resumeAt = Now + w.seconds;
                }
                return;
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in Coroutines.ToList())
            {
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                bool ready = endOfFrame ? c.waitFor is WaitForEndOfFrame : c.yieldedFrame < FrameCount && c.waitFor switch
                {
                    WaitForEndOfFrame _ => false,
                    WaitForSeconds _ => Now >= c.resumeAt - 1e-4f,
                    Coroutine other => other.done,
                    AsyncOperation op => op.isDone,
                    _ => true,
                };
                if (ready)
                {
                    Resume(c);
                }
            }
            Coroutines.RemoveAll(c => c.done);
        }

        // ---- scenes ---------------------------------------------------------------------------

        internal static int SceneIndex(string name) => Scenes.FindIndex(s => s.Name == name);

        internal static void RequestLoad(int index) => pendingLoad = index;

        internal static AsyncOperation RequestLoadAsync(int index)
        {
            pendingAsync = new AsyncOperation { sceneIndex = index, allowSceneActivation = true };
            return pendingAsync;
        }

        static void LoadNow(int index)
        {
            foreach (var root in Roots.ToList().Where(r => !r.go.kept))
            {
                DestroyNow(root.go);
            }
            DestroyQueue.RemoveAll(d => !d.Target);
            ActiveScene = new Scene(index, Scenes[index].Name);
            Built.Clear();
            building = true;
            try
            {
                Scenes[index].Build();
            }
            finally
            {
                building = false;
            }
            foreach (var g in Built.ToList().Where(g => !g.destroyed && g.activeInHierarchy))
            {
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    Wake(b);
                }
            }
            SceneManager.RaiseLoaded(ActiveScene);
            RunStarts();
        }

        // ---- physics and animation ------------------------------------------------------------

        static IEnumerable<Collider> ActiveColliders() =>
            LiveObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        /// <summary>
        /// Boxes are compared along the world axes using only center and size, with no rotation or
        /// scale, unlike Unity's BoxCollider, which follows its transform's rotation and scale.
        /// </summary>
        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = (a.transform.position + a.center) - (b.transform.position + b.center);
            Vector3 s = (a.size + b.size) / 2;
            return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
        }

        /// <summary>
        /// Runs once per frame before Update. Of the contact messages, only OnTriggerEnter,
        /// OnCollisionEnter and OnTriggerExit are sent, while Unity also sends the Stay messages
        /// and OnCollisionExit.
        /// </summary>
        static void StepPhysics()
        {
            var colliders = ActiveColliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.go != b.go && (a.GetComponent<Rigidbody>() || b.GetComponent<Rigidbody>()) && Overlap(a, b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var (a, b) in now.Where(p => !Contacts.Contains(p)).ToList())
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Send(a.go, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision(b));
                Send(b.go, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a : new Collision(a));
            }
            foreach (var (a, b) in Contacts.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)).ToList())
            {
                Send(a.go, "OnTriggerExit", b);
                Send(b.go, "OnTriggerExit", a);
            }
            Contacts = now;
        }

        static void Send(GameObject g, string message, object arg)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => b.awoken && !b.destroyed).ToList())
            {
                Call(b, message, arg);
            }
        }

        /// <summary>
        /// Ignores the ray's direction: it picks the active collider whose box spans the origin's x
        /// and z and whose top is highest, and fills only hit.collider. Unity's Physics.Raycast
        /// instead follows the ray and reports the nearest hit along it, with point and distance.
        /// </summary>
        internal static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            Collider best = null;
            float top = float.MinValue;
            foreach (var c in ActiveColliders())
            {
                Vector3 p = c.transform.position + c.center, h = c.size / 2;
                if (Math.Abs(ray.origin.x - p.x) <= h.x && Math.Abs(ray.origin.z - p.z) <= h.z && p.y + h.y > top)
                {
                    best = c;
                    top = p.y + h.y;
                }
            }
            hit.collider = best;
            return best != null;
        }

        internal static void AnimationEvent(Animator animator, float delay, string method) =>
            AnimationEvents.Add((Now + delay, animator, method));
    }
}
