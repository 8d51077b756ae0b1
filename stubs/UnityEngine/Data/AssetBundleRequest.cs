// Stand-in for Unity's UnityEngine.AssetBundleRequest.
namespace UnityEngine
{
    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object asset)
        {
            this.asset = asset;
            // Complete as soon as it is made. Unity's request may finish on a later frame.
            isDone = true;
            progress = 1f;
        }

        public Object asset { get; }
    }
}
