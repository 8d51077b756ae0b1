using System;

public static class FileOperations
{
    /// <summary>
    /// Thin pass-through to the open dialog; the result is whatever the dialog returns.
    /// </summary>
    public static string Open(string Title, string StartupFolder, FileType fileType)
    {
        return FileOpen.OpenDialog(Title, StartupFolder, fileType);
    }

    public static string Save(string Title, string StartupFolder, FileType fileType, string fileName = "")
    {
        return FileSave.OpenDialog(Title, StartupFolder, fileType, fileName);
    }

    /// <summary>
    /// KnownFolder is cast to Environment.SpecialFolder, so its values must stay those of that enum.
    /// </summary>
    public static string GetPath(KnownFolder knownFolder)
    {
        return Environment.GetFolderPath((Environment.SpecialFolder)knownFolder);
    }
}
