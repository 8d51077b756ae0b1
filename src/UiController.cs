using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The preview buttons (Play, Pause, Stop) and the Render button of the top bar.
/// </summary>
public class UiController : MonoBehaviour
{
    [SerializeField]
    private Button playButton;
    [SerializeField]
    private Button pauseButton;
    [SerializeField]
    private Button stopButton;
    [SerializeField]
    private Button renderButton;
    [SerializeField]
    private TransparentVideoSwitchController transparentVideoSwitch;
    [SerializeField]
    private PacksController packsController;

    public void PlayBtnClick()
    {
        GameController.Instance.IsPlay = true;
        GameController.Instance.GenerateAnimation();
    }

    public void PauseBtnClick()
    {
        CameraController.Instance.Pause();
    }

    public void StopBtnClick()
    {
        GameController.Instance.IsPlay = false;
        CameraController.Instance.Stop();
    }

    /// <summary>
    /// An animation of a loaded pack first asks which pack to charge (the pack panel renders);
    /// any other renders at once.
    /// </summary>
    public void RenderBtnClick()
    {
        if (packsController.IsPackAnimation(GameController.Instance.CurrentSelectedAnimation))
        {
            packsController.ShowPackSelectPanel();
            return;
        }

        RenderVideo();
    }

    /// <summary>
    /// Asks where to save the video, then records it; a cancelled dialog records nothing. A
    /// transparent video is saved as .mov, any other as .mp4. True when the recording started.
    /// </summary>
    public bool RenderVideo()
    {
        bool transparent = transparentVideoSwitch.SwitchEnable;
        string path = FileOperations.Save("Save Video", FileOperations.GetPath(KnownFolder.Desktop), transparent ? FileType.TransparentVideoMov : FileType.Videos);
        if (string.IsNullOrEmpty(path))
        {
            return false;
        }

        // A running preview is stopped first, because the recording plays the animation from the
        // start.
        StopBtnClick();
        EnablePreviewControls(false);
        GameController.Instance.StartCoroutine(GameController.Instance.GenerateAnimationToRecord(path, transparent));
        return true;
    }

    public void VideoRendered()
    {
        EnablePreviewControls(true);
    }

    public void EnablePreviewControls(bool enable)
    {
        playButton.interactable = enable;
        pauseButton.interactable = enable;
        stopButton.interactable = enable;
        renderButton.interactable = enable;
    }
}
