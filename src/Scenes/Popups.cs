using UnityEngine;
using ZalroTor.DialogPopupWindow;
using static Scenes.SceneBuilder;

namespace Scenes
{
    /// <summary>
    /// The popup prefabs that AlertDialog loads: Prefabs/UI/DialogPopup (two buttons) and
    /// Prefabs/UI/MessagePopup (one button).
    /// </summary>
    public static class Popups
    {
        public static void Register()
        {
            // The strings given to SetField must match the views' field names exactly.
            var dialog = Root("DialogPopup");
            var dialogView = dialog.AddComponent<DialogPopupWindow>();
            SetField(dialogView, "TitleText", Label(dialog, "Title", ""));
            SetField(dialogView, "MessageText", Label(dialog, "Message", ""));
            // Button captions start empty; passing true lets GetComponentInChildren find the Text
            // even on an inactive child.
            SetField(dialogView, "FirstButtonText", Button(dialog, "FirstButton", "", dialogView.OnFirstButtonClick).GetComponentInChildren<UnityEngine.UI.Text>(true));
            SetField(dialogView, "SecondButtonText", Button(dialog, "SecondButton", "", dialogView.OnSecondButtonClick).GetComponentInChildren<UnityEngine.UI.Text>(true));
            // This path must match the one the dialog loader asks for.
            Resources.Register("Prefabs/UI/DialogPopup", dialog);

            var message = Root("MessagePopup");
            var messageView = message.AddComponent<MessagePopupWindow>();
            SetField(messageView, "TitleText", Label(message, "Title", ""));
            SetField(messageView, "MessageText", Label(message, "Message", ""));
            SetField(messageView, "OkButtonText", Button(message, "OkButton", "", messageView.OnOkButtonClick).GetComponentInChildren<UnityEngine.UI.Text>(true));
            Resources.Register("Prefabs/UI/MessagePopup", message);
        }
    }
}
