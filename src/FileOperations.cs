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
    /// KnownFolder is cast to Environment.SpecialFolder, so its values must stay those of that enum.
    /// </summary>
    public static string GetPath(KnownFolder knownFolder)
    {
        var someValue = Environment.GetFolderPath((Environment.SpecialFolder)knownFolder);
        return someValue;
    }
}
