using UnityEngine;

/// <summary>
/// Sits on the foreground video camera and keeps the render target of the foreground video mask
/// at the size of the frame being rendered.
/// </summary>
public class FrontVideoMasking : MonoBehaviour
{
    private RenderTexture _maskTexture;

    /// <summary>
    /// A new mask target is made only when the size changes.
    /// </summary>
    public void SetRenderTexture(int width, int height)
    {
        if (_maskTexture != null && _maskTexture.width == width && _maskTexture.height == height)
            return;

        _maskTexture = new RenderTexture(width, height, 0, RenderTextureFormat.ARGB32);
    }
}
