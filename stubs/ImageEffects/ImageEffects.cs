// Stand-in for the standard assets' image effects: camera components that only hold their settings.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour
    {
    }

    public class BloomOptimized : PostEffectsBase
    {
        public float intensity = 1f;
    }

    public class VignetteAndChromaticAberration : PostEffectsBase
    {
        public float intensity = 0.1f;
    }
}
