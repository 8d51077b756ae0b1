/*
 * Highlights one image at a time: each selection restores the previous image's remembered color,
 * saves the new image's current color, then tints it, so the passed image must not be null.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationsSelectController : MonoBehaviour
{
    private Image _selectedAnimationLine = null;
    private Color _normalColor;

    public void SelectNewAnimation(Image selectedAnimLine, Color newColor)
    {
        if (_selectedAnimationLine != null)
            _selectedAnimationLine.color = _normalColor;

        _selectedAnimationLine = selectedAnimLine;
        _normalColor = _selectedAnimationLine.color;
        _selectedAnimationLine.color = newColor;
        
    }
}
