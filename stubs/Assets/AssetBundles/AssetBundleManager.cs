// Stand-in for Unity's AssetBundleManager sample: only the manifest that AssetBundleLoadManifestOperation publishes.
using UnityEngine;

namespace AssetBundles
{
    public static class AssetBundleManager
    {
        public static AssetBundleManifest AssetBundleManifestObject { get; set; }
    }
}
