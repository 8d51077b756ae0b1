/// <summary>
/// Shows an open-file dialog whose filter string is taken from FileTypesArray at the numeric value
/// of the FileType argument. The array's order must therefore follow the FileType values, and a
/// value past the last entry throws IndexOutOfRangeException. Each entry is a description, a bar,
/// then semicolon-separated patterns. OpenDialog passes that entry, the start folder and the title
/// to OpenFileDialog.OpenFileWithFilter and returns whatever that call returns.
/// </summary>
public static class FileOpen
{
    static private string PathToEXE = "FileOperations.exe";

#region File Types

    static class FileTypes
    {
        private static string[] FileTypesArray = {
                                                     "Video Files (*.ogg, *.mp4, *.3gp, *.flv, *.webm, *.avi, *.mkv, *.asf, *.mov, *.wmv)|*.ogg; *.mp4; *.3gp; *.flv; *.webm; *.avi; *.mkv; *.asf; *.mov; *.wmv", 
                                                     "", 
                                                     "", 
                                                     "Image Files (*.png, *jpg, *.jpeg, *.tiff, *.bmp)|*.png; *jpg; *.jpeg; *.tiff; *.bmp", 
                                                     "ClipDramatizer Project Files (*.eic)|*.eic", 
                                                     "Audio Files (*.mp3, *.wav, *.ogg)|*.mp3; *.wav; *.ogg" };


        public static string GetTypeArgument(FileType type)
        {
            return FileTypesArray[(int)type];
        }
    }

    public static string OpenDialog(string Title, string StartupFolder, FileType fileType)
    {
        return OpenFileDialog.OpenFileWithFilter(StartupFolder, FileTypes.GetTypeArgument(fileType), Title);
    }

#endregion
}
