using UnityEngine;

/// <summary>
/// Scales the logo quad to the shape of the logo image. The box the quad had at start is the
/// limit: the image fits inside it with its own aspect.
/// </summary>
public class LogoResizer : MonoBehaviour
{
    private Vector3 _startScale;

    void Awake()
    {
        _startScale = transform.localScale;
    }

    /// <summary>
    /// Without keepAspect the quad gets its start box back. For example, a 200x100 image in a 1x1
    /// box gives 1x0.5. With saveAction the resize can be undone.
    /// </summary>
    public void ResizeLogo(float width, float height, bool keepAspect, bool saveAction)
    {
        Vector3 oldScale = transform.localScale;
        Vector3 newScale = _startScale;
        if (keepAspect)
        {
            float fit = System.Math.Min(_startScale.x / width, _startScale.y / height);
            newScale = new Vector3(width * fit, height * fit, _startScale.z);
        }

        transform.localScale = newScale;

        if (saveAction)
        {
            ActionsController.Instance.BasicEventAction(
                //Do
                () => { transform.localScale = newScale; },
                //Undo
                () => { transform.localScale = oldScale; });
        }
    }
}
