// Stand-in for Unity's UnityEngine.Material: a named property store (colours, floats, textures, keywords); draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Shader m_shader;
        private Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        private Dictionary<string, float> m_floats = new Dictionary<string, float>();
        private Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();
        private Dictionary<string, string> m_tags = new Dictionary<string, string>();
        private HashSet<string> m_keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            m_shader = shader;
            m_name = (object)shader != null ? shader.name : "";
            m_colors["_Color"] = Color.white;
            m_textures["_MainTex"] = null;
        }

        public Material(Material source)
        {
            if ((object)source == null)
            {
                throw new ArgumentNullException("source");
            }
            m_name = source.m_name;
            m_shader = source.m_shader;
            m_colors = new Dictionary<string, Color>(source.m_colors);
            m_floats = new Dictionary<string, float>(source.m_floats);
            m_textures = new Dictionary<string, Texture>(source.m_textures);
            m_scales = new Dictionary<string, Vector2>(source.m_scales);
            m_tags = new Dictionary<string, string>(source.m_tags);
            m_keywords = new HashSet<string>(source.m_keywords);
            renderQueue = source.renderQueue;
        }

        public Shader shader { get { return m_shader; } set { m_shader = value; } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public int renderQueue { get; set; } = 2000;

        /// <summary>
        /// True only for names set on this material or its two defaults, unlike Unity, which asks
        /// the shader.
        /// </summary>
        public bool HasProperty(string name) { return name != null && (m_colors.ContainsKey(name) || m_floats.ContainsKey(name) || m_textures.ContainsKey(name)); }
        public void SetColor(string name, Color value) { m_colors[name] = value; }
        public Color GetColor(string name) { Color c; return m_colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f); }
        public void SetFloat(string name, float value) { m_floats[name] = value; }
        public float GetFloat(string name) { float f; return m_floats.TryGetValue(name, out f) ? f : 0f; }
        public void SetInt(string name, int value) { SetFloat(name, value); }
        public void SetTexture(string name, Texture value) { m_textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return m_textures.TryGetValue(name, out t) ? t : null; }
        public void SetTextureScale(string name, Vector2 value) { m_scales[name] = value; }
        public Vector2 GetTextureScale(string name) { Vector2 v; return m_scales.TryGetValue(name, out v) ? v : Vector2.one; }
        public void EnableKeyword(string keyword) { m_keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_keywords.Remove(keyword); }
        public void SetOverrideTag(string tag, string value) { m_tags[tag] = value; }
    }
}
