using System;

public static class FileOperations
{
    /// <summary>
    /// Thin pass-through to the open dialog; the result is whatever the dialog returns.
    /// </summary>
    public static string Open(string Title, string StartupFolder, FileType FileTypesInt)
    {
        return FileOpen.OpenDialog(Title, StartupFolder, FileTypesInt);
    }

    public static string Save(string Title, string StartupFolder, FileType FileTypesInt, string fileName = "")
    {
        return FileSave.OpenDialog(Title, StartupFolder, FileTypesInt, fileName);
    }

    /// <summary>
    /// KnownFolder is passed straight to Environment.GetFolderPath, so it must be usable as an
    /// Environment.SpecialFolder.
    /// </summary>
    public static string GetPath(KnownFolder knownFolder)
    {
        var someValue = Environment.GetFolderPath(knownFolder);
        return someValue;
    }
}
