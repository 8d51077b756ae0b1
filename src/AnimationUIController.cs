using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The preview tile of one PacksController animation. A click on the tile's button makes its
/// animation the current one, which the choice of a pack to render from reads, and puts it in
/// the scene.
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
        GameController gameController = _packsController.GameController;
        if (_anim.IsLocalAnim())
        {
            gameController.CurrentSelectedAnimation = _anim;
            gameController.SetCurrentAnimation(_anim.AnimGameObject, _anim.SettingsXml.name);
            return;
        }

        // A pack animation's model and settings come from their bundles first.
        UnityAction loadingError = () => DialogBoxes.CallErrorBox("Connection error!", "Application need internet connection to load Animations.");
        _packsController.LoadAnimGO(_anim.AnimBundleUrl, PacksController.ParseVersion(_anim.AnimBundleVersion), _anim.Id, progress => { }, animGO =>
            _packsController.LoadAnimationSettings(_anim.SettingsBundleUrl, PacksController.ParseVersion(_anim.SettingsBundleVersion), _anim.Id, progress => { }, xml =>
            {
                gameController.XMLs.Add(xml);
                gameController.CurrentSelectedAnimation = _anim;
                gameController.SetCurrentAnimation(animGO, xml.name);
            }, loadingError), loadingError);
    }
}
