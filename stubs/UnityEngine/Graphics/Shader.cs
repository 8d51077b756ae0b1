// Stand-in for Unity's UnityEngine.Shader: a name only; Find gives the same Shader for a name and never null.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> _found = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (!_found.TryGetValue(name, out Shader shader))
                _found[name] = shader = new Shader { name = name };
            return shader;
        }
    }
}
