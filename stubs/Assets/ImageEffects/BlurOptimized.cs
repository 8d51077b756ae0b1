// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.BlurOptimized camera effect (no rendering).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public int downsample;
        public float blurSize;
        public int blurIterations;
        public Shader blurShader;

        public virtual void OnEnable() { }

        public virtual void OnDisable() { }
    }
}
