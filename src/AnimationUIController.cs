using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The preview tile of one PacksController animation. A click on the tile's button makes its
/// animation the current one, which the choice of a pack to render from reads.
/// </summary>
public class AnimationUIController : MonoBehaviour
{
    private PacksController _packsController;
    private Anim _anim;

    public void AnimInitialization(PacksController packsController, Anim anim, UserLocalData localData)
    {
        _packsController = packsController;
        _anim = anim;
        GetComponent<Button>().onClick.AddListener(SelectAnimation);
    }

    private void SelectAnimation()
    {
        _packsController.GameController.CurrentSelectedAnimation = _anim;
    }
}
