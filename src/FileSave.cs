/// <summary>
/// Shows a save dialog in the same way as FileOpen, but indexes its own five-entry filter array by
/// the FileType value, so a value of 5 or more throws here. The suggested fileName is passed
/// through to OpenFileDialog.SaveFileWithFilter.
/// </summary>
public static class FileSave
{
    static private string PathToEXE = "FileOperationsSave.exe";

    #region File Types

    static class FileTypes
    {
        private static string[] FileTypesArray = { "MP4 File (*.mp4)|*.mp4", "MOV File (*.mov)|*.mov", "WEBM File (*.webm)|*.webm", "PNG File (*.png)|*.png", "EIC File (*.eic)|*.eic" };


        public static string GetTypeArgument(FileType type)
        {
            return FileTypesArray[(int)type];
        }
    }

    public static string OpenDialog(string Title, string StartupFolder, FileType fileType, string fileName = "")
    {
        return OpenFileDialog.SaveFileWithFilter(StartupFolder, FileTypes.GetTypeArgument(fileType), Title, fileName);
    }

    #endregion
}
