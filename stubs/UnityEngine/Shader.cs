// Stand-in for Unity's UnityEngine.Shader: a named handle; Find returns one by name, PropertyToID gives stable ids; globals are no-ops.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Shader s;
            // Any name yields a shader here; Unity returns null for unknown names.
            if (!s_shaders.TryGetValue(name, out s) || IsNull(s))
            {
                s = new Shader();
                s.m_name = name;
                s_shaders[name] = s;
            }
            return s;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!s_ids.TryGetValue(name, out id))
            {
                id = s_ids.Count + 1;
                s_ids[name] = id;
            }
            return id;
        }

        public static void SetGlobalTexture(string name, Texture value) { }
    }
}
