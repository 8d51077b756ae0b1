// Stand-in for Unity's UnityEngine.Font: no glyphs are rasterised. The OS fonts are the font files
// under /usr/share/fonts (named by file name), and every character gets plain metrics from the size:
// glyph width 0.6 x size and glyph height = size (both 0 for white space).
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class Font : Object
    {
        const string FontsFolder = "/usr/share/fonts";

        readonly int _fontSize;

        public Font(string name) : this(name, 16) { }

        Font(string name, int size)
        {
            this.name = name;
            _fontSize = size;
        }

        public static string[] GetOSInstalledFontNames()
        {
            if (!Directory.Exists(FontsFolder))
                return new string[0];
            return Directory.EnumerateFiles(FontsFolder, "*", SearchOption.AllDirectories)
                .Where(f => f.EndsWith(".ttf") || f.EndsWith(".otf"))
                .Select(Path.GetFileNameWithoutExtension)
                .Distinct().OrderBy(n => n, System.StringComparer.Ordinal).ToArray();
        }

        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font(fontname, size);

        // Metrics are computed on demand, so there is nothing to prepare.
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }

        // Size 0 means the font's own size, as in Unity.
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
        {
            int s = size == 0 ? _fontSize : size;
            int width = (int)System.Math.Round(s * 0.6);
            bool blank = char.IsWhiteSpace(ch);
            info = new CharacterInfo { glyphWidth = blank ? 0 : width, glyphHeight = blank ? 0 : s };
            return true;
        }
    }
}
