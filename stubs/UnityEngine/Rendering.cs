// Stand-in for the Unity engine (not Unity's code): cameras, renderers, materials, textures,
// particles, animation and sound. Nothing is drawn or played: each holds the values set on it
// and answers from them; a camera projects points with its own transform and settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public int cullingMask = -1;
        public float depth;
        public RenderTexture targetTexture;

        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }

        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }
        public float aspect { get { return pixelHeight == 0f ? 1f : pixelWidth / pixelHeight; } }

        float HalfHeight(float z) { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z; }

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float h = HalfHeight(local.z);
            if (h == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / (2f * h * aspect) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z);
            var local = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
        public Vector3 ScreenToViewportPoint(Vector3 s) { Rect r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
        public Vector3 WorldToScreenPoint(Vector3 world) { return ViewportToScreenPoint(WorldToViewportPoint(world)); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 v = ScreenToViewportPoint(s);
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            return new Ray(orthographic ? near : transform.position, orthographic ? transform.forward : near - transform.position);
        }
        public Ray ViewportPointToRay(Vector3 v) { return ScreenPointToRay(ViewportToScreenPoint(v)); }

        /// <summary>Renders nothing; hands a blank source image to the image effects on this camera.</summary>
        public void Render()
        {
            var source = new RenderTexture(Screen.width, Screen.height, 24);
            foreach (Component c in gameObject.GetComponents<Behaviour>())
                if (((Behaviour)c).enabled) Messages.CallWith(c, "OnRenderImage", source, targetTexture);
        }
    }

    public class Renderer : Component
    {
        Material m_Shared, m_Instance;
        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public int sortingOrder { get; set; }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public Material sharedMaterial { get { return m_Shared; } set { m_Shared = value; m_Instance = null; } }
        public Material material
        {
            get { if (m_Instance == null) { m_Instance = m_Shared != null ? new Material(m_Shared) : new Material((Shader)null); m_Shared = m_Instance; } return m_Instance; }
            set { m_Shared = m_Instance = value; }
        }
        public Material[] materials { get { return new[] { material }; } set { material = value != null && value.Length > 0 ? value[0] : null; } }
        public Material[] sharedMaterials { get { return new[] { sharedMaterial }; } set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
        public bool isSupported { get { return true; } }
        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : "Material"; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, object> kv in source.m_Values) m_Values[kv.Key] = kv.Value;
        }
        public Material(string contents) { name = "Material"; }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        T Get<T>(string key, T fallback) { object v; return m_Values.TryGetValue(key, out v) && v is T t ? t : fallback; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return Get("_MainTex_ST_Offset", Vector2.zero); } set { m_Values["_MainTex_ST_Offset"] = value; } }
        public Vector2 mainTextureScale { get { return Get("_MainTex_ST_Scale", Vector2.one); } set { m_Values["_MainTex_ST_Scale"] = value; } }
        public bool HasProperty(string name) { return true; }
        public void SetFloat(string name, float value) { m_Values[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetInt(string name, int value) { m_Values[name] = (float)value; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetColor(string name, Color value) { m_Values[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetVector(string name, Vector4 value) { m_Values[name] = value; }
        public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
        public void SetTexture(string name, Texture value) { m_Values[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTextureOffset(string name, Vector2 offset) { m_Values[name + "_Offset"] = offset; }
        public void SetMatrix(string name, Matrix4x4 value) { m_Values[name] = value; }
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; m_Pixels = new Color[width * height]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public static Texture2D whiteTexture { get { var t = new Texture2D(1, 1); t.SetPixel(0, 0, Color.white); return t; } }
        public void SetPixel(int x, int y, Color c) { m_Pixels[y * width + x] = c; }
        public Color GetPixel(int x, int y) { return m_Pixels[y * width + x]; }
        public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
        public void SetPixels(Color[] colors) { m_Pixels = (Color[])colors.Clone(); }
        public void Apply() { }
        public bool LoadImage(byte[] data) { return false; }
        public byte[] EncodeToPNG() { return new byte[0]; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Resize(int w, int h) { width = w; height = h; m_Pixels = new Color[w * h]; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public int depth { get; set; }
        public static RenderTexture active { get; set; }
        public bool isPowerOfTwo { get; set; }
        public bool Create() { return true; }
        public void Release() { }
        public bool IsCreated() { return true; }
        public void DiscardContents() { }
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depth) { return new RenderTexture(width, height, depth); }
        public static void ReleaseTemporary(RenderTexture temp) { }
        /// <summary>The material of the last blit into this texture (nothing is drawn).</summary>
        public Material lastBlitMaterial { get; internal set; }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, null, -1); }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { Blit(source, dest, mat, -1); }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
        {
            if (dest != null) dest.lastBlitMaterial = mat;
        }
    }

    public class Sprite : Object { }
    public class Font : Object
    {
        public Material material { get; set; }
        public bool dynamic { get { return true; } }
    }

    public class ParticleSystem : Component
    {
        bool m_Playing;
        public bool loop = true;
        public float duration = 5f;
        public float startDelay, startLifetime = 5f, startSpeed = 5f, startSize = 1f, startRotation;
        public Color startColor = Color.white;
        public float playbackSpeed = 1f;
        public float emissionRate = 10f;
        public bool enableEmission = true;
        public bool playOnAwake = true;
        public float time { get; set; }
        public int particleCount { get { return m_Playing ? 1 : 0; } }
        public bool isPlaying { get { return m_Playing; } }
        public bool isStopped { get { return !m_Playing; } }
        public bool isPaused { get; private set; }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { m_Playing = true; isPaused = false; if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { m_Playing = false; if (withChildren) foreach (ParticleSystem p in Children()) p.Stop(false); }
        public void Pause() { m_Playing = false; isPaused = true; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { time = 0f; }
        public void Simulate(float t) { time += t; }
        public bool IsAlive() { return m_Playing; }
        IEnumerable<ParticleSystem> Children() { return GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this); }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public void AddEvent(AnimationEvent evt) { }
    }
    public class AnimationEvent
    {
        public string functionName;
        public float time;
        public int intParameter;
        public string stringParameter;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public float weight;
        public int layer;
        public bool enabled;
        public WrapMode wrapMode;
        public AnimationBlendMode blendMode;
        public float length { get { return clip != null ? clip.length : 1f; } }
        public float normalizedTime { get { return length == 0f ? 0f : time / length; } set { time = value * length; } }
        public float normalizedSpeed { get { return length == 0f ? 0f : speed / length; } set { speed = value * length; } }
    }

    /// <summary>Legacy animation player. Its states are made on demand (the clips are art the
    /// project does not hold); a playing state's time runs with the loop.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public bool animatePhysics;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!m_States.TryGetValue(name, out s))
                    m_States[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name }, wrapMode = wrapMode };
                return s;
            }
        }
        public bool isPlaying { get { return m_States.Values.Any(s => s.enabled); } }
        public bool IsPlaying(string name) { AnimationState s; return m_States.TryGetValue(name, out s) && s.enabled; }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            foreach (AnimationState o in m_States.Values) o.enabled = false;
            AnimationState s = this[animation];
            s.enabled = true;
            s.time = 0f;
            s.weight = 1f;
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
        public AnimationState CrossFadeQueued(string animation) { Play(animation); return this[animation]; }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { Play(animation); return this[animation]; }
        public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
        public AnimationState PlayQueued(string animation, QueueMode queue) { Play(animation); return this[animation]; }
        public void Blend(string animation) { this[animation].enabled = true; }
        public void Blend(string animation, float targetWeight) { this[animation].enabled = true; }
        public void Blend(string animation, float targetWeight, float fadeLength) { this[animation].enabled = true; }
        public void Stop() { foreach (AnimationState s in m_States.Values) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { AnimationState s; if (m_States.TryGetValue(name, out s)) { s.enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (AnimationState s in m_States.Values) s.time = 0f; }
        public void Rewind(string name) { this[name].time = 0f; }
        public void Sample() { }
        public AnimationClip GetClip(string name) { return this[name].clip; }
        public void AddClip(AnimationClip clip, string newName) { this[newName].clip = clip; }
        public void RemoveClip(string name) { m_States.Remove(name); }
        public int GetClipCount() { return m_States.Count; }
        public IEnumerator GetEnumerator() { return m_States.Values.ToList().GetEnumerator(); }

        void Update()
        {
            foreach (AnimationState s in m_States.Values.Where(s => s.enabled))
            {
                s.time += Time.deltaTime * s.speed;
                WrapMode mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
                if (s.time >= s.length && mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever)
                    s.enabled = false;
            }
        }
    }

    public class AudioClip : Object
    {
        public float length { get { return 1f; } }
    }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
    }
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public class GUIStyleState { public Color textColor = Color.black; public Texture2D background; }
    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; alignment = other.alignment; fontStyle = other.fontStyle; font = other.font; }
        public int fontSize;
        public TextAnchor alignment;
        public FontStyle fontStyle;
        public Font font;
        public bool wordWrap;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public static GUIStyle none { get { return new GUIStyle(); } }
    }
    public class GUISkin : Object
    {
        public Font font;
        public GUIStyle label = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle box = new GUIStyle();
        public GUIStyle textField = new GUIStyle();
        public GUIStyle textArea = new GUIStyle();
        public GUIStyle window = new GUIStyle();
    }
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }
    /// <summary>Immediate-mode GUI: the loop calls no OnGUI, so nothing here draws or is clicked.</summary>
    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }
        public static bool enabled { get; set; } = true;
        public static bool Button(Rect position, string text) { return Driver.GuiPressed(position); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Driver.GuiPressed(position); }
        public static bool Button(Rect position, Texture image) { return Driver.GuiPressed(position); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Driver.GuiPressed(position); }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
        public static string TextField(Rect position, string text) { return text; }
    }
}
