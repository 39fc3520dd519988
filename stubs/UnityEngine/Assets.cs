// Stand-in for UnityEngine's asset types AudioClip, Texture, Shader and Material: named assets holding what is set on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Shader : Object
    {
        internal Shader(string name) { this.name = name; }

        // No shaders are built into this host, so none is found.
        public static Shader Find(string name) => null;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { name = "Default-Material"; shader = new Shader("Standard"); }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Shader shader { get; set; }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
    }
}
