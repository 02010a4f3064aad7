// Stand-in for the Unity engine: canvases and UI rect tests (screen-space overlay: UI positions are screen pixels).
using System;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [Flags]
    public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public bool pixelPerfect { get; set; }
        public int targetDisplay { get; set; }
        public int sortingOrder { get; set; }
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }

        public static void ForceUpdateCanvases() { }
    }

    public class CanvasRenderer : Component { }

    public class RectTransformUtility
    {
        /// <summary>
        /// Assumes a centred pivot and ignores rotation and camera, where Unity tests the actual
        /// rect.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            Vector3 p = rect.position, s = rect.lossyScale;
            Vector2 size = rect.sizeDelta;
            return Mathf.Abs(screenPoint.x - p.x) <= size.x * Mathf.Abs(s.x) / 2
                && Mathf.Abs(screenPoint.y - p.y) <= size.y * Mathf.Abs(s.y) / 2;
        }
    }
}
