// Stand-in for Unity's UnityEngine.AssetBundle: here a bundle is a zip archive whose entries are its named assets.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> _assets;

        AssetBundle(Dictionary<string, byte[]> assets) { _assets = assets; }

        // Null when the data is not a zip archive.
        internal static AssetBundle FromBytes(byte[] data) => ReadAssets(data) is Dictionary<string, byte[]> assets ? new AssetBundle(assets) : null;

        internal static Dictionary<string, byte[]> ReadAssets(byte[] data)
        {
            try
            {
                using var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read);
                var assets = new Dictionary<string, byte[]>();
                foreach (ZipArchiveEntry entry in zip.Entries.Where(e => e.Name != ""))
                {
                    using var stream = entry.Open();
                    var copy = new MemoryStream();
                    stream.CopyTo(copy);
                    assets[entry.FullName] = copy.ToArray();
                }
                return assets;
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        public string[] GetAllAssetNames() => _assets.Keys.ToArray();

        // The asset is loaded at once, so the request is already done.
        public AssetBundleRequest LoadAssetAsync(string name) => new AssetBundleRequest(Load(name));

        // Images become Texture2D; a prefab entry ("dir/x.prefab") is the GameObject the scene code registered with Resources under "dir/x"; anything else a TextAsset.
        Object Load(string name)
        {
            if (name == null || !_assets.TryGetValue(name, out byte[] data))
                return null;
            string assetName = Path.GetFileNameWithoutExtension(name);
            switch (Path.GetExtension(name).ToLowerInvariant())
            {
                case ".png":
                case ".jpg":
                case ".jpeg":
                    var texture = new Texture2D(2, 2) { name = assetName };
                    texture.LoadImage(data);
                    return texture;
                case ".prefab":
                    return Resources.Load<GameObject>(Path.ChangeExtension(name, null));
                default:
                    return new TextAsset(assetName, data);
            }
        }
    }
}
