using ZalroTor.DialogPopupWindow;

/// <summary>
/// Message boxes of the editor. Each one is the one-button AlertDialog popup with its default
/// "Ok" button; error, warning and info differ only by the title the caller passes.
/// </summary>
public static class DialogBoxes
{
    public static void CallErrorBox(string title, string message)
    {
        ShowMessage(title, message);
    }

    public static void CallWarningBox(string title, string message)
    {
        ShowMessage(title, message);
    }

    public static void CallInfoBox(string title, string message)
    {
        ShowMessage(title, message);
    }

    private static void ShowMessage(string title, string message)
    {
        AlertDialog
            .ConstructMessageAlert()
            .Title(title)
            .Message(message)
            .Show();
    }
}
