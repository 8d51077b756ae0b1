using System;
using ZalroTor.DialogPopupWindow;

/// <summary>
/// Asks a yes/no question in the two-button AlertDialog popup; the question is the popup's
/// message and each button runs its action before the popup closes.
/// </summary>
public class WindowWithQuestionController
{
    private static WindowWithQuestionController _instance;

    public static WindowWithQuestionController Instance
    {
        get
        {
            return _instance ?? (_instance = new WindowWithQuestionController());
        }
    }

    public void Open(Action yesAction, Action noAction, string question, string yesLabel, string noLabel)
    {
        AlertDialog
            .ConstructYesNoAlert()
            .Message(question)
            .Button(0, yesLabel, yesAction)
            .Button(1, noLabel, noAction)
            .Show();
    }
}
