// Stand-in for the Unity engine (UnityEngine) renderer, device, audio, IMGUI and Android-bridge types: plain holders of values; only the members the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public readonly string componentMenu;
        public AddComponentMenu(string menuName) { componentMenu = menuName; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 and writable here, while Unity's Screen.width and Screen.height are
        /// read-only and report the real screen or window size.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        // Stable per machine: a SHA-1 of the machine and user names.
        public static readonly string deviceUniqueIdentifier = Convert.ToHexString(
            System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }

    // Orthographic by default (the game's cameras are 2D); the view is taken as unrotated.
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 1f;
        public float fieldOfView = 60f;
        public float aspect => (float)Screen.width / Screen.height;

        float HalfHeight(float depth) => orthographic ? orthographicSize : depth * MathF.Tan(fieldOfView * MathF.PI / 360f);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float d = p.z - c.z, h = HalfHeight(d);
            return new Vector3((p.x - c.x) / (2f * h * aspect) + 0.5f, (p.y - c.y) / (2f * h) + 0.5f, d);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            float h = HalfHeight(v.z);
            return new Vector3(c.x + (v.x - 0.5f) * 2f * h * aspect, c.y + (v.y - 0.5f) * 2f * h, c.z + v.z);
        }
    }

    public class Material : Object
    {
        public int renderQueue = 2000;
        public Material() { }
        public Material(Material source) { name = source.name; renderQueue = source.renderQueue; }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = { new Material() };
        bool instanced;
        public Material sharedMaterial
        {
            // Read-only here, while Unity's sharedMaterial can also be assigned.
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
        }
        // First access gives this renderer its own copies, as Unity does.
        public Material[] materials
        {
            get
            {
                if (!instanced) { sharedMaterials = Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m)); instanced = true; }
                return sharedMaterials;
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public int emittedCount;
        public float rateOverTime = 10f, rateOverDistance;
        public EmissionModule emission => new EmissionModule(this);
        /// <summary>
        /// Play, Stop and Emit only set a flag or add to a counter and spawn no particles, unlike
        /// Unity; isPlaying is a plain writable field here, where Unity's is read-only.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Emit(int count) { emittedCount += count; }

        // A view on its particle system, like Unity's module structs.
        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public float rateOverTime { get => ps.rateOverTime; set => ps.rateOverTime = value; }
            public float rateOverDistance { get => ps.rateOverDistance; set => ps.rateOverDistance = value; }
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    // Holds parameters. A bool change enters a new state, whose clip (blank) lasts stateLength seconds of game time.
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float stateLength = 1f;
        float stateStart = Time.time;
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value)
        {
            if (!(parameters.TryGetValue(name, out object old) && old is bool b && b == value)) stateStart = Time.time;
            parameters[name] = value;
        }
        /// <summary>
        /// Always false here, while Unity reports whether the layer is blending between states.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = stateLength > 0f ? (Time.time - stateStart) / stateLength : 1f };
    }

    public class AnimationState
    {
        public string name;
        public float length = 1f, speed = 1f, time;
    }

    // Clips are looked up by name; a missing one is supplied (blank, 1 s) on first lookup.
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public string playing;
        public int playCount;
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        /// <summary>
        /// Plays the clip named after the game object, where Unity's Play() plays the default clip;
        /// both overloads always return true, while Unity returns false when the clip cannot be
        /// played.
        /// </summary>
        public bool Play() => Play(gameObject != null ? gameObject.name : "");
        public bool Play(string animation) { this[animation].time = 0f; playing = animation; playCount++; return true; }
    }

    // Play records that it played; a disabled or inactive source does not play, as in Unity.
    public class AudioSource : Behaviour
    {
        public bool mute;
        public int playCount;
        bool playing;
        public bool isPlaying => playing && enabled && gameObject.activeInHierarchy;
        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            playing = true;
            playCount++;
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    public class GUIContent
    {
        public string text, tooltip;
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
    }

    public sealed class GUILayoutOption
    {
        public readonly string type;
        public readonly object value;
        internal GUILayoutOption(string type, object value) { this.type = type; this.value = value; }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        // Text of each Label this frame; the engine clears it before the OnGUI pass.
        public static readonly List<string> recordedLabels = new List<string>();
        // Text of each Button and Toggle this frame, and the one that the host presses on the next GUI pass.
        public static readonly List<string> recordedControls = new List<string>();
        public static string pressed;
        internal static bool Press(GUIContent content)
        {
            recordedControls.Add(content.text);
            if (pressed != content.text) return false;
            pressed = null;
            return true;
        }
        public static Color color = Color.white;
        public static Color contentColor = Color.white;
        public static void Label(Rect position, string text) { recordedLabels.Add(text); }
        public static void DragWindow(Rect position) { }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Runs the window function straight away and returns screenRect unchanged, while Unity
        /// returns the laid-out rectangle, which dragging can move.
        /// </summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            func(id);
            return screenRect;
        }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.recordedLabels.Add(text); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => GUI.Press(content);
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) => GUI.Press(content) != value;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption("ExpandWidth", expand);
    }

    // The Android bridge: each call is printed to standard output.
    public class AndroidJavaObject
    {
        protected readonly string javaName;
        protected AndroidJavaObject(string name, bool print)
        {
            javaName = name;
            if (print) System.Console.Out.WriteLine("AndroidJava: new " + name);
        }
        public AndroidJavaObject(string className, params object[] args) : this(className, true) { }

        public T GetStatic<T>(string fieldName)
        {
            System.Console.Out.WriteLine("AndroidJava: " + javaName + "." + fieldName);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(javaName + "." + fieldName, false) : default(T);
        }

        /// <summary>
        /// Calls nothing in Java and returns default(T), unlike Unity, which invokes the Java
        /// method through JNI.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            System.Console.Out.WriteLine("AndroidJava: " + javaName + "." + methodName + "(" + string.Join(", ", args) + ")");
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, false)
        {
            System.Console.Out.WriteLine("AndroidJava: class " + className);
        }
    }
}
