// Stand-in for the Unity engine (not Unity's code): cameras, renderers, materials, textures,
// particles and animation. Nothing is drawn or played: each holds the values set on it
// and answers from them; a camera projects points with its own transform and settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Points go from world to viewport through the camera's transform and its field of view or
    /// orthographic size at the point's depth, then to screen through its pixel rect.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;
        public RenderTexture targetTexture;

        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }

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
        public Material sharedMaterial { get { return m_Shared; } set { m_Shared = value; m_Instance = null; } }
        public Material material
        {
            get { if (m_Instance == null) { m_Instance = m_Shared != null ? new Material(m_Shared) : new Material((Shader)null); m_Shared = m_Instance; } return m_Instance; }
            set { m_Shared = m_Instance = value; }
        }
        /// <summary>
        /// Only one material slot exists: the getter wraps it in a new array and the setter keeps
        /// just the first entry, unlike Unity's renderers, which keep every slot.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } set { material = value != null && value.Length > 0 ? value[0] : null; } }
    }
    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader, where Unity's Find gives null for an unknown shader.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public bool isSupported { get { return true; } }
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
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        T Get<T>(string key, T fallback) { object v; return m_Values.TryGetValue(key, out v) && v is T t ? t : fallback; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetFloat(string name, float value) { m_Values[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetColor(string name, Color value) { m_Values[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetVector(string name, Vector4 value) { m_Values[name] = value; }
        public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// Size and depth are ignored; Unity's RenderTexture keeps them.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { }
        /// <summary>The material of the last blit into this texture (nothing is drawn).</summary>
        public Material lastBlitMaterial { get; internal set; }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { Blit(source, dest, mat, -1); }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
        {
            // Only the material is recorded; the pass and source are ignored and nothing is drawn.
            if (dest != null) dest.lastBlitMaterial = mat;
        }
    }

    public class ParticleSystem : Component
    {
        public void Play() { Play(true); }
        /// <summary>
        /// The system holds no play state of its own: Play and Stop only pass the call to child
        /// systems.
        /// </summary>
        public void Play(bool withChildren) { if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { if (withChildren) foreach (ParticleSystem p in Children()) p.Stop(false); }
        IEnumerable<ParticleSystem> Children() { return GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this); }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0 }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public bool enabled;
        public WrapMode wrapMode;
        public float length { get { return clip != null ? clip.length : 1f; } }
    }

    /// <summary>Legacy animation player. Its states are made on demand (the clips are art the
    /// project does not hold); a playing state's time runs with the loop.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        public WrapMode wrapMode;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!m_States.TryGetValue(name, out s))
                    m_States[name] = s = new AnimationState { clip = new AnimationClip { name = name }, wrapMode = wrapMode };
                return s;
            }
        }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            // States have no layers here, so playing one stops every other.
            foreach (AnimationState o in m_States.Values) o.enabled = false;
            AnimationState s = this[animation];
            s.enabled = true;
            s.time = 0f;
            return true;
        }
        public void Stop() { foreach (AnimationState s in m_States.Values) { s.enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (AnimationState s in m_States.Values) s.time = 0f; }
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

    public class GUIStyle
    {
        public GUIStyle() { }
        public int fontSize;
        public static GUIStyle none { get { return new GUIStyle(); } }
    }
    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle box = new GUIStyle();
        public GUIStyle textField = new GUIStyle();
        public GUIStyle textArea = new GUIStyle();
    }
    /// <summary>Immediate-mode GUI: the loop calls no OnGUI, so nothing here draws or is clicked.</summary>
    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Driver.GuiPressed(position); }
        public static void DrawTexture(Rect position, Texture image) { }
    }
}
