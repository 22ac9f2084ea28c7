// Part of the Unity engine stand-in (not the real engine): rendering and UI components that only keep
// what is set on them (Sprite, Material, Renderer, SpriteRenderer, LineRenderer, Animator, GUIText,
// CanvasGroup, and UnityEngine.UI Graphic, Image, Text, CanvasScaler). Nothing is drawn. Written from
// what the game's code calls; members marked "host" are the stand-in's own.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        // host: a blank placeholder for missing art.
        public static Sprite Placeholder(string name) { return new Sprite { name = name }; }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Renderer m_owner;

        public Material() { name = "Default-Material"; }
        public Material(Material source)
        {
            name = source.name;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
        }

        // Material.color is the "_Color" property.
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : new Color(0f, 0f, 0f, 0f); }
    }

    // Renderer.enabled is the renderer's own flag, not Behaviour's.
    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material m_Material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        // One instance per renderer, made on first use, as the engine does (a copy keeps sharing until then).
        public Material material
        {
            get
            {
                if (m_Material == null || m_Material.m_owner != this)
                {
                    Material m = m_Material == null ? new Material() : new Material(m_Material) { name = m_Material.name + " (Instance)" };
                    m.m_owner = this;
                    m_Material = m;
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        private Color m_Color = Color.white;
        private Sprite m_Sprite;
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    public class LineRenderer : Renderer
    {
        private List<Vector3> m_Positions = new List<Vector3> { Vector3.zero, Vector3.zero };

        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                if (value < 0) value = 0;
                while (m_Positions.Count > value) m_Positions.RemoveAt(m_Positions.Count - 1);
                while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
            }
        }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Count) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            m_Positions[index] = position;
        }
    }

    public class Animator : Behaviour
    {
        private List<string> m_FloatNames = new List<string>();
        private List<float> m_FloatValues = new List<float>();
        private string m_State;
        private float m_Speed = 1f;

        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { m_State = stateName; }
        public void SetFloat(string name, float value)
        {
            int i = m_FloatNames.IndexOf(name);
            if (i < 0) { m_FloatNames.Add(name); m_FloatValues.Add(value); } else m_FloatValues[i] = value;
        }
    }

    // Legacy text element (removed from later engine versions).
    public class GUIText : Behaviour
    {
        private int m_FontSize;
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
    }

    public sealed class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;
        public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        private Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        private string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class CanvasScaler : Behaviour
    {
        private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
    }
}
