// Stand-in for the Unity engine (the host is not rebuilt): the members that src/ calls, running the scripts
// as Unity does (Awake, OnEnable, Start, Update, coroutines) in a frame loop of simulated time at 60 frames a
// second. What a player would see or hear prints one line when it happens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using BigGustave;

namespace UnityEngine {

    public class Object {
        public string name;
        internal bool destroyed;

        // A destroyed object equals null, as in Unity.
        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => original.Clone();

        public static void DestroyImmediate(Object obj) => Destroy(obj);

        /// <summary>
        /// Only GameObjects are handled here, at once and together with their children; a component
        /// passed in is left as it is. Unity destroys components too and defers Destroy to the end
        /// of the frame.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject go) {
                go.transform.SetParent(null);
                go.DestroyTree();
            }
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object") {
            this.name = name;
            // Every object gets a RectTransform here, while Unity gives a plain GameObject a
            // Transform.
            transform = AddComponent<RectTransform>();
            PlayerLoop.objects.Add(this);
        }

        /// <summary>
        /// Matches the name only, so a path with slashes finds nothing, while Unity's Find treats
        /// it as a hierarchy path.
        /// </summary>
        public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new() {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy && !PlayerLoop.loading) behaviour.Enable();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Turning an object off calls no OnDisable in this stub, unlike Unity, which calls it on
        /// each enabled script.
        /// </summary>
        public void SetActive(bool value) {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy && !PlayerLoop.loading) Activate();
        }

        // Awake (the first time) and OnEnable on each script, then on the children; a script that hides its
        // own object stops the rest.
        internal void Activate() {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray()) {
                if (!activeInHierarchy) return;
                behaviour.Enable();
            }
            foreach (var child in transform.children.ToArray()) {
                if (child.gameObject.activeInHierarchy) child.gameObject.Activate();
            }
        }

        // A method of that name on each script, private too.
        public void SendMessage(string methodName, object value = null) {
            // A name that no script has is silently ignored, while Unity's default requires a
            // receiver and logs an error.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray()) behaviour.Call(methodName, value);
        }

        internal GameObject Clone() {
            var copy = new GameObject(name + "(Clone)") { activeSelf = false };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            // Shallow copies: a field that points into the original's hierarchy still points
            // there, whereas Unity's Instantiate redirects such references to the copies.
            foreach (var component in components.Skip(1)) copy.components.Add(component.CopyTo(copy));
            foreach (var child in transform.children) child.gameObject.Clone().transform.SetParent(copy.transform);
            copy.SetActive(activeSelf);
            return copy;
        }

        internal void DestroyTree() {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            transform.children.ToList().ForEach(c => c.gameObject.DestroyTree());
            PlayerLoop.objects.Remove(this);
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner) {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
            return copy;
        }
    }

    public class Behaviour : Component {
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);

        internal void Enable() {
            if (!awoken) {
                awoken = true;
                PlayerLoop.behaviours.Add(this);
                Call("Awake");
                if (!gameObject.activeInHierarchy) return;
            }
            Call("OnEnable");
        }

        internal object Call(string method, object arg = null) {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return null;
            return m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
        }
    }

    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Adds the parents' local positions only, ignoring their rotation and scale, which Unity's
        /// position takes into account.
        /// </summary>
        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>
        /// Keeps localPosition, so the world position changes, whereas Unity's SetParent keeps the
        /// world position by default.
        /// </summary>
        public void SetParent(Transform newParent) {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    /// <summary>
    /// The host's side of the engine: the scene's objects, the frame loop and the coroutines.
    /// </summary>
    public static class PlayerLoop {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Routine> routines = new List<Routine>();
        internal static bool loading;

        class Routine {
            public Component owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        /// <summary>
        /// Starts a new scene: what was loaded is gone, time is 0, and objects made from now on wait for Load.
        /// </summary>
        public static void Reset() {
            objects.ToList().ForEach(o => o.DestroyTree());
            behaviours.Clear();
            routines.Clear();
            Time.frameCount = 0;
            loading = true;
        }

        /// <summary>
        /// Every active object of the scene gets its Awakes and OnEnables before any Start.
        /// </summary>
        public static void Load() {
            loading = false;
            foreach (var root in objects.Where(o => o.transform.parent == null).ToArray()) {
                if (root.activeInHierarchy) root.Activate();
            }
        }

        public static void Run(float seconds) {
            for (int i = Mathf.RoundToInt(seconds * 60); i > 0; i--) Frame();
        }

        /// <summary>
        /// Calls only Start and Update; Unity also calls LateUpdate and FixedUpdate.
        /// </summary>
        public static void Frame() {
            Time.frameCount++;
            behaviours.RemoveAll(b => b.destroyed);
            foreach (var b in behaviours.ToArray()) {
                if (!b.started && b.gameObject.activeInHierarchy) {
                    b.started = true;
                    if (b.Call("Start") is IEnumerator routine) StartCoroutine(b, routine);
                }
            }
            foreach (var b in behaviours.ToArray()) {
                if (b.started && b.gameObject.activeInHierarchy) b.Call("Update");
            }
            foreach (var r in routines.ToArray()) {
                if (!r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if ((r.frame < Time.frameCount || r.body.Current is WaitForEndOfFrame) && Time.time + 0.0001f >= r.until) Advance(r);
            }
            Input.keyDown = KeyCode.None;
            Input.mouseDown = false;
        }

        internal static Coroutine StartCoroutine(Component owner, IEnumerator body) {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        static void Advance(Routine r) {
            if (!r.body.MoveNext()) {
                routines.Remove(r);
                return;
            }
            r.frame = Time.frameCount;
            // Only WaitForSeconds delays. Any other yielded value, a Coroutine included, resumes
            // on the next frame, while Unity waits for a yielded Coroutine to finish.
            r.until = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }

    public class Coroutine {
    }

    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame {
    }

    /// <summary>
    /// A real HTTP GET, done when it is made; a coroutine that yields it goes on the next frame.
    /// </summary>
    public class WWW {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
        public string error;
        public byte[] bytes = new byte[0];

        public WWW(string url) {
            try {
                bytes = client.GetByteArrayAsync(url).Result;
            } catch (Exception e) {
                error = e.GetBaseException().Message;
            }
        }

        public string text => Encoding.UTF8.GetString(bytes);

        public Texture2D texture {
            get {
                var tex = new Texture2D(1, 1);
                tex.LoadImage(bytes);
                return tex;
            }
        }
    }

    public static class Time {
        public static int frameCount;
        public static float deltaTime => 1f / 60;
        public static float time => frameCount / 60f;
    }

    public enum KeyCode { None, Escape = 27 }

    /// <summary>
    /// Fed by the host for one frame.
    /// </summary>
    public static class Input {
        public static KeyCode keyDown;
        public static bool mouseDown;
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => keyDown == key;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    public enum RuntimePlatform {
        OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer, WebGLPlayer, WP8Player, WSAPlayerX86, WSAPlayerX64, WSAPlayerARM
    }

    public static class Application {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate;
        public static bool quitting;
        static string dataPath;

        public static string persistentDataPath {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        public static void OpenURL(string url) => Debug.Log("[open] " + url);

        public static void Quit() {
            Debug.Log("[quit]");
            quitting = true;
        }
    }

    public static class SystemInfo {
        /// <summary>
        /// The machine name here, not Unity's per-device identifier.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt under persistentDataPath, written on each change.
    /// </summary>
    public static class PlayerPrefs {
        static string file;
        static Dictionary<string, int> prefs;

        /// <summary>
        /// Ints only in this stub; Unity's PlayerPrefs also keeps floats and strings.
        /// </summary>
        static Dictionary<string, int> Prefs {
            get {
                var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (path != file) {
                    file = path;
                    prefs = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
                }
                return prefs;
            }
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key) => Prefs.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value) {
            Prefs[key] = value;
            Save();
        }

        public static void DeleteAll() {
            Prefs.Clear();
            Save();
        }

        public static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
    }

    public static class JsonUtility {
        /// <summary>
        /// Fills public properties as well as fields, while Unity's JsonUtility maps fields only.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public class ExecuteInEditMode : Attribute {
    }

    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) {
        }
    }

    public struct AnimatorStateInfo {
    }

    public abstract class StateMachineBehaviour {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        }
    }

    /// <summary>
    /// The scene attaches what the controller does: on a trigger, enter the state, and when its clip ends
    /// (length seconds later), leave it.
    /// </summary>
    public class Animator : Behaviour {
        readonly Dictionary<string, (float length, Action enter, Action end)> states = new Dictionary<string, (float, Action, Action)>();

        public void On(string trigger, Action enter, float length = 0, Action end = null) => states[trigger] = (length, enter, end);

        public void SetTrigger(string trigger) {
            Debug.Log("[anim] " + gameObject.name + " " + trigger);
            if (!states.TryGetValue(trigger, out var state)) return;
            state.enter?.Invoke();
            if (state.end != null) PlayerLoop.StartCoroutine(this, End(state.length, state.end));
        }

        IEnumerator End(float length, Action end) {
            yield return new WaitForSeconds(length);
            end();
        }
    }

    public class AudioClip : Object {
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;

        public void Play() {
            isPlaying = true;
            Debug.Log("[audio] " + gameObject.name + " plays " + clip?.name);
        }

        public void Stop() {
            if (isPlaying) Debug.Log("[audio] " + gameObject.name + " stops");
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component {
        public void Play() => Debug.Log("[particles] " + gameObject.name);
        /// <summary>
        /// Empty here, while Unity's Stop ends the emission.
        /// </summary>
        public void Stop() {
        }
    }

    public class TextAsset : Object {
        public string text { get; }
        public TextAsset(string text) {
            this.text = text;
        }
    }

    public static class Screen {
        public static int width = 1080;
        public static int height = 1920;
    }

    public class Camera : Behaviour {
        public static Camera main;
        public float orthographicSize = 5;

        /// <summary>
        /// The last Camera created becomes main here, while Unity's Camera.main is the enabled
        /// camera tagged MainCamera.
        /// </summary>
        public Camera() {
            main = this;
        }

        /// <summary>
        /// Orthographic only and without rotation, unlike Unity, which uses the camera's projection
        /// and full transform.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            return transform.position + new Vector3((p.x / Screen.width * 2 - 1) * w, (p.y / Screen.height * 2 - 1) * h, p.z);
        }
    }

    public class Renderer : Component {
        public Bounds bounds;
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer {
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Sprite : Object {
        public Texture2D texture;
        public Rect rect;

        /// <summary>
        /// The pivot and pixelsPerUnit are ignored here.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect };
    }

    public enum TextureFormat { RGBA32 = 4 }

    public class Texture : Object {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>
    /// Real pixels; row 0 is the bottom one, as in Unity. PNG through BigGustave.
    /// </summary>
    public class Texture2D : Texture {
        Color[] pixels;
        public TextureFormat format => TextureFormat.RGBA32;

        /// <summary>
        /// The format and mipChain arguments are ignored; format always reports RGBA32.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true) {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];

        public Color GetPixelBilinear(float u, float v) {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            var bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), x - x0);
            var top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), x - x0);
            return Color.Lerp(bottom, top, y - y0);
        }

        /// <summary>
        /// Empty, because the pixel array already is the texture; in Unity, Apply uploads changed
        /// pixels to the GPU.
        /// </summary>
        public void Apply() {
        }

        public byte[] EncodeToPNG() {
            var png = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    var c = GetPixel(x, y);
                    png.SetPixel(new Pixel(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a), false), x, height - 1 - y);
                }
            }
            return png.Save();
        }

        static byte Byte(float value) => (byte)Mathf.RoundToInt(Mathf.Clamp01(value) * 255);

        /// <summary>
        /// Reads PNG only, while Unity's LoadImage also takes JPG.
        /// </summary>
        public bool LoadImage(byte[] data) {
            var png = Png.Open(data);
            width = png.Width;
            height = png.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    var p = png.GetPixel(x, height - 1 - y);
                    SetPixel(x, y, new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f));
                }
            }
            return true;
        }
    }
}

namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color = Color.white;
    }

    public class Text : Graphic {
        public string text = "";
    }

    public class Image : Graphic {
        public Sprite sprite;
    }
}

namespace UnityEngine.Audio {
    public class AudioMixer : Object {
        /// <summary>
        /// Accepts any name and returns true, while Unity returns false for a parameter that is not
        /// exposed.
        /// </summary>
        public bool SetFloat(string name, float value) {
            Debug.Log("[mixer] " + name + " " + value);
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();
}

namespace UnityEngine.EventSystems {
    public class EventSystem {
    }
}
