// Stand-in for Unity's UnityEngine.Material: a property bag by name. HasProperty is true once the
// property was set on this material (the shader's own property list is not known). Unset colours
// read as (0,0,0,0), unset floats as 0, unset textures as null.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        int _renderQueue = -1;

        // The renderer that made this material as its own instance (see Renderer.material).
        internal Renderer owner;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            _colors = new Dictionary<string, Color>(source._colors);
            _floats = new Dictionary<string, float>(source._floats);
            _textures = new Dictionary<string, Texture>(source._textures);
            _renderQueue = source._renderQueue;
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return _textures.TryGetValue("_MainTex", out Texture t) ? t : null; }
            set { SetTexture("_MainTex", value); }
        }

        // -1 means "the shader's queue"; the stand-in takes every shader's queue as Geometry (2000).
        public int renderQueue
        {
            get { return _renderQueue == -1 ? 2000 : _renderQueue; }
            set { _renderQueue = value; }
        }

        public bool HasProperty(string name) => _colors.ContainsKey(name) || _floats.ContainsKey(name) || _textures.ContainsKey(name);

        public Color GetColor(string name) => _colors.TryGetValue(name, out Color c) ? c : default(Color);
        public void SetColor(string name, Color value) { _colors[name] = value; }
        public void SetFloat(string name, float value) { _floats[name] = value; }
        public void SetTexture(string name, Texture value) { _textures[name] = value; }
    }
}
