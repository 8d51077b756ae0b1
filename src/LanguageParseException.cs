/*
 * Signals a failure to read a language file. Every constructor shows a warning dialog with the
 * message as soon as the exception is created, even before any caller catches it.
 */
using UnityEngine.UI;

public class LanguageParseException : System.Exception
{
    public LanguageParseException() : base()
    {
        DialogBoxes.CallWarningBox("Cannot read language file!", Message);
    }

    public LanguageParseException(string message) : base(message)
    {
        DialogBoxes.CallWarningBox("Cannot read language file!", Message);
    }

    public LanguageParseException(string message, System.Exception innerException) : base(message, innerException)
    {
        DialogBoxes.CallWarningBox("Cannot read language file!", Message);
    }
}
