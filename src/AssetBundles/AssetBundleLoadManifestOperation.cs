/*
 * Loads an asset bundle manifest through the full asset-load operation. Once its request finishes,
 * it stores the manifest in AssetBundleManager.AssetBundleManifestObject and Update returns false;
 * until then Update returns true.
 */
using UnityEngine;

namespace AssetBundles
{
    public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
    {
        public AssetBundleLoadManifestOperation(string bundleName, string assetName, System.Type type)
			: base(bundleName, assetName, type) 
        {
        }

        public override bool Update()
        {
			base.Update();

			if (m_Request != null && m_Request.isDone)
            {
				AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
                return false;
            }
            else
                return true;
        }
    }
}
