// Unity stand-in (not the engine): cameras, lights, renderers, materials, sound and animation keep
// their state; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_FarClipPlane = 1000f;

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(m_FieldOfView * Math.PI / 360.0), aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2 * position.x / Screen.width - 1) * tan * aspect, (2 * position.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, (transform.rotation * local).normalized);
        }
    }

    public class Light : Behaviour
    {
        [SerializeField] float m_Intensity = 1f;

        public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
    }

    public class Shader : Object
    {
        internal static readonly HashSet<string> known = new HashSet<string>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static Shader Find(string name) { return known.Contains(name) ? new Shader { name = name } : null; }

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        internal readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        /// <summary>
        /// This stub ignores the shader argument and keeps no shader, unlike Unity, where the new
        /// material uses the given shader.
        /// </summary>
        public Material(Shader shader) { }

        public Vector2 mainTextureOffset { get; set; }

        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];

        /// <summary>
        /// The getter hands back the shared first entry, or null when the array is empty, whereas
        /// Unity's renderer.material returns a copy made for this renderer.
        /// </summary>
        public Material material { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { m_Materials = new[] { value }; } }
        public Material[] materials { get { return m_Materials; } set { m_Materials = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        [SerializeField] float m_Volume = 1f;
        internal int plays;

        public float volume { get { return m_Volume; } set { m_Volume = value; } }
        internal bool isPlaying { get; private set; }

        public void Play()
        {
            plays++;
            isPlaying = true;
        }

        public void Pause() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public void SetInteger(string name, int value) { ints[name] = value; }

        public int GetInteger(string name)
        {
            int value;
            return ints.TryGetValue(name, out value) ? value : 0;
        }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();

        /// <summary>
        /// Here the label is only appended to the labels list and nothing is drawn, unlike Unity,
        /// which draws the text in the given rectangle.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
    }
}
