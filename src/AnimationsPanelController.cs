/*
 * Drives an Animator-based panel: a toggle flips the "Opened" bool, while other public calls hide
 * the asset bundle loader, fire the minimize trigger and hide the welcome panel, or have the
 * layout scaler resize its grid. The Animator is fetched in Start, so animation calls made before
 * then find it null.
 */
using UnityEngine;

public class AnimationsPanelController : MonoBehaviour
{
    public UIAnimationsLayoutScaler Scaler = null;
    public GameObject WelcomePanel = null;
    public AssetBundlesLoader AssetBundleLoader = null;

    private Animator _anim = null;
    private bool _opened = true;

    private void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        _anim = GetComponent<Animator>();
    }
    public void OpenBtnClick()
    {
        // _opened starts true, so the first click closes the panel.
        _opened = !_opened;
        if (_opened)
            OpenPanel();
        else
            ClosePanel();
    }
    public void HideAssetBundles()
    {
        Debug.Log("Hide Asset Bundles");
        AssetBundleLoader.gameObject.SetActive(false);
    }
    public float StartFirstMinimize()
    {
        _anim.SetTrigger("MinimizeAnimations");
        WelcomePanel.SetActive(false);

        return _anim.GetCurrentAnimatorClipInfo(0).Length;
    }
    public void ScaleUIAnimations()
    {
        Scaler.ResizeAnimationsLayoutGrid(Scaler.transform.childCount);
    }
    public void ScaleUIAnimationsFullScreen()
    {
        Scaler.ResizeAfterDownloading();
    }
    private void OpenPanel()
    {
        _anim.SetBool("Opened", true);
    }
    private void ClosePanel()
    {
        _anim.SetBool("Opened", false);
    }
}
