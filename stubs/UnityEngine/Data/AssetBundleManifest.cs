// Stand-in for Unity's UnityEngine.AssetBundleManifest (named as a type only).
namespace UnityEngine
{
    public class AssetBundleManifest : Object
    {
    }
}
