// Stand-in for Unity's UnityEngine.TextAsset.
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] _bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text); }
        // For Resources and AssetBundle: a file's bytes under its asset name.
        internal TextAsset(string name, byte[] bytes) { this.name = name; _bytes = bytes; }

        public string text => new StreamReader(new MemoryStream(_bytes)).ReadToEnd();
        public byte[] bytes => _bytes;
    }
}
