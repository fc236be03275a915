// Stand-in for the Unity engine's runtime services and components (time, input, logging,
// PlayerPrefs, Application, JSON, rendering and audio components, physics queries, animator):
// only the members the game's scripts and the example host call. Not the real engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public readonly string itemName;
        public ContextMenu(string itemName) { this.itemName = itemName; }
    }

    public static class Time
    {
        public static float time => Engine.Now;
        public static float deltaTime => Engine.DeltaTime;
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase;
    }

    /// <summary>One frame's input, set by the host; a desktop platform has no touches.</summary>
    public static class Input
    {
        internal static readonly HashSet<string> KeysDown = new HashSet<string>();
        static bool mouseDown;

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
        /// <summary>
        /// Only button 0 is ever reported here. Unity reports whichever mouse button went down.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetKeyDown(string name) => KeysDown.Contains(name);
        public static bool anyKeyDown => mouseDown || KeysDown.Count > 0;

        internal static void Press(Vector3 position)
        {
            mouseDown = true;
            mousePosition = position;
        }

        internal static void Clear()
        {
            mouseDown = false;
            KeysDown.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log: " + message);
        public static void LogError(object message) => Engine.Print("error: " + message);
    }

    /// <summary>Saved ints, in memory; the example host loads and saves them to a file.</summary>
    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, int> All = new SortedDictionary<string, int>(StringComparer.Ordinal);
        public static int GetInt(string key, int defaultValue = 0) => All.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => All[key] = value;
        public static void DeleteAll() => All.Clear();
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    /// <summary>The languages the game tells apart, with the engine's numbers.</summary>
    public enum SystemLanguage { Chinese = 6, English = 10, Korean = 23, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        /// <summary>
        /// The platform is fixed to LinuxPlayer and isMobilePlatform to false here. Unity reports
        /// the platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isMobilePlatform => false;
        public static int targetFrameRate { get; set; }
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>
        /// Any other culture gives Unknown here. Unity names many more languages, such as French or
        /// German.
        /// </summary>
        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
        {
            "en" => SystemLanguage.English,
            "es" => SystemLanguage.Spanish,
            "ko" => SystemLanguage.Korean,
            "zh" => CultureInfo.CurrentUICulture.Name is "zh-TW" or "zh-HK" or "zh-MO" or "zh-Hant"
                ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified,
            _ => SystemLanguage.Unknown,
        };

        /// <summary>Reachable unless the environment variable NETWORK_OFFLINE is set.</summary>
        public static NetworkReachability internetReachability => Environment.GetEnvironmentVariable("NETWORK_OFFLINE") == null
            ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        /// <summary>
        /// Prints the URL instead of opening it, as Unity would, with the system's handler.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("url: " + url);

        public static void Quit()
        {
            Engine.Print("quit");
            Engine.QuitRequested = true;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json fills public fields and also public properties. Unity's JsonUtility
        /// fills public and SerializeField fields but never properties.
        /// </summary>
        public static T FromJson<T>(string json) =>
            JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public class Material : Object { }
    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    /// <summary>An axis-aligned box of the given size around the object's position.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public Collider collider { get; }
        public Collision(Collider collider) { this.collider = collider; }
    }

    public enum RigidbodyConstraints { None = 0, FreezePosition = 14 }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Engine.Raycast(ray, out hitInfo);
    }

    /// <summary>Looks straight down: a screen point (x, y) is the world point (x, z).</summary>
    public class Camera : Behaviour
    {
        public static Camera main => Engine.Live.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(new Vector3(position.x, transform.position.y, position.y), -Vector3.up);
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public bool interactable = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Empty here. Unity's Clear removes every particle the system has already emitted.
        /// </summary>
        public void Clear() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // A disabled or inactive source stays silent here without a message. Unity also logs a
            // warning that it cannot play a disabled audio source.
            if (isActiveAndEnabled)
            {
                isPlaying = true;
                Engine.Print($"sound: {name} {(clip ? clip.name : "none")}");
            }
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (isActiveAndEnabled)
            {
                Engine.Print($"sound: {name} {(oneShot ? oneShot.name : "none")}");
            }
        }

        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
    }

    /// <summary>An animator controller as the host describes it: its parameters and, per trigger,
    /// the clip length and the animation events the clip calls at its end.</summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly List<AnimatorControllerParameter> Parameters = new List<AnimatorControllerParameter>();
        internal readonly Dictionary<string, (float Length, string[] Events)> Clips = new Dictionary<string, (float, string[])>();

        public RuntimeAnimatorController Param(string parameter, AnimatorControllerParameterType type)
        {
            Parameters.Add(new AnimatorControllerParameter { name = parameter, type = type });
            return this;
        }

        internal (float Length, string[] Events) Entry = (0, new string[0]);

        /// <summary>The clip the animator plays each time it is enabled.</summary>
        public RuntimeAnimatorController OnEnter(float length, params string[] events)
        {
            Entry = (length, events);
            return this;
        }

        public RuntimeAnimatorController Trigger(string trigger, float length = 0, params string[] events)
        {
            Clips[trigger] = (length, events);
            return Param(trigger, AnimatorControllerParameterType.Trigger);
        }

        internal readonly List<(string Trigger, string Child, bool Active)> Switches = new List<(string, string, bool)>();

        /// <summary>The trigger's clip switches the named object under the animator on or off as it starts.</summary>
        public RuntimeAnimatorController Switch(string trigger, string child, bool active)
        {
            Switches.Add((trigger, child, active));
            return this;
        }
    }

    public class Animator : MonoBehaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] Dictionary<string, object> values;

        Dictionary<string, object> Values => values ??= new Dictionary<string, object>();

        public AnimatorControllerParameter[] parameters =>
            runtimeAnimatorController ? runtimeAnimatorController.Parameters.ToArray() : new AnimatorControllerParameter[0];

        bool Has(string name) => parameters.Any(p => p.name == name);

        /// <summary>Plays the trigger's clip at once; its events follow after the clip's length.</summary>
        public void SetTrigger(string name)
        {
            // An unknown trigger name is skipped silently here. Unity logs a warning that the
            // parameter does not exist.
            if (!isActiveAndEnabled || !Has(name))
            {
                return;
            }
            Engine.Print($"trigger: {this.name} {name}");
            foreach (var (_, child, active) in runtimeAnimatorController.Switches.Where(s => s.Trigger == name))
            {
                gameObject.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == child)?.gameObject.SetActive(active);
            }
            if (runtimeAnimatorController.Clips.TryGetValue(name, out var clip))
            {
                foreach (string method in clip.Events)
                {
                    Engine.AnimationEvent(this, clip.Length, method);
                }
            }
        }

        void OnEnable()
        {
            foreach (string method in runtimeAnimatorController ? runtimeAnimatorController.Entry.Events : new string[0])
            {
                Engine.AnimationEvent(this, runtimeAnimatorController.Entry.Length, method);
            }
        }

        /// <summary>
        /// Does nothing here, because SetTrigger acts at once. In Unity it unsets a trigger that
        /// has not yet been consumed.
        /// </summary>
        public void ResetTrigger(string name) { }
        public void SetBool(string name, bool value) => Values[name] = value;
        public bool GetBool(string name) => Values.TryGetValue(name, out var v) && (bool)v;
        public void SetInteger(string name, int value) => Values[name] = value;
    }
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer whose exposed parameters exist, at 0, from the start.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed;

        public AudioMixer(params string[] parameters) { exposed = parameters.ToDictionary(p => p, p => 0f); }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name))
            {
                return false;
            }
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);
    }
}

namespace UnityEngine.AI
{
    /// <summary>The game names this namespace without using a type of it.</summary>
    internal static class Namespace { }
}

namespace UnityEngine.Analytics
{
    public class AnalyticsEventTracker : MonoBehaviour
    {
        public void TriggerEvent() => Engine.Print("analytics: " + name);
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest
    {
        readonly string url;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        /// <summary>
        /// The text is read before this returns, so the operation is already done and any read or
        /// network failure is thrown from here. Unity sends in the background and reports failures
        /// through the request's result and error.
        /// </summary>
        public AsyncOperation SendWebRequest()
        {
            var uri = new Uri(url);
            downloadHandler.text = uri.IsFile ? File.ReadAllText(uri.LocalPath)
                : new System.Net.Http.HttpClient().GetStringAsync(uri).Result;
            return new AsyncOperation { isDone = true, progress = 1 };
        }

        /// <summary>Nothing to release: the text is read at once.</summary>
        public void Dispose() { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A listener set in the editor: a method of an object with its fixed arguments.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public object[] arguments;
    }

    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> calls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string method, params object[] arguments) =>
            calls.Add(new PersistentCall { target = target, method = method, arguments = arguments });

        public void Invoke()
        {
            foreach (var call in calls.ToList().Where(c => c.target))
            {
                var m = call.target.GetType().GetMethods()
                    .First(x => x.Name == call.method && x.GetParameters().Length == call.arguments.Length);
                m.Invoke(call.target, call.arguments);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; }
        public string name { get; }
        public Scene(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }
    }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCountInBuildSettings => Engine.SceneCount;
        public static Scene GetActiveScene() => Engine.ActiveScene;
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Engine.RequestLoad(Engine.SceneIndex(sceneName));
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoadAsync(Engine.SceneIndex(sceneName));
        internal static void RaiseLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        internal static void ClearHandlers() => sceneLoaded = null;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public class PointerEventData
    {
        public enum InputButton { Left, Right, Middle }
        public InputButton button;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        /// <summary>True on a frame whose pointer went to a UI object.</summary>
        public bool IsPointerOverGameObject() => Engine.PointerOverUI;

        void OnEnable() => current = this;

        void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite, pressedSprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public SpriteState spriteState;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.Object { }

    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public TMP_FontAsset font;
        public UnityEngine.Material fontMaterial;
        public float fontSize = 36;
    }
}
