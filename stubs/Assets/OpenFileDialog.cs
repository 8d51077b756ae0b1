// Stand-in for the operating system's file dialog (open and save): it asks on standard output and takes the next line of Input as the chosen path.
using System;
using System.IO;

public static class OpenFileDialog
{
    /// <summary>
    /// Where the chosen path is read from, one line per dialog; tests put a StringReader here.
    /// </summary>
    public static TextReader Input = Console.In;

    public static string OpenFileWithFilter(string startFolder, string filter, string title)
    {
        Console.WriteLine("[file dialog] Open: " + title + " | filter " + filter + " | folder " + startFolder);
        return ReadPath();
    }

    public static string SaveFileWithFilter(string startFolder, string filter, string title, string fileName)
    {
        Console.WriteLine("[file dialog] Save: " + title + " | filter " + filter + " | folder " + startFolder + " | file " + fileName);
        var path = ReadPath();
        // As the system's dialog does, a name typed without an extension gets the filter's first one.
        var patterns = filter.Substring(filter.IndexOf('|') + 1);
        var star = patterns.IndexOf("*.", StringComparison.Ordinal);
        if (path != "" && Path.GetExtension(path) == "" && star >= 0)
            path += "." + patterns.Substring(star + 2).Split(';', ' ', '|')[0];
        return path;
    }

    /// <summary>
    /// An empty line or the end of input is cancel, which the callers read as "".
    /// </summary>
    private static string ReadPath()
    {
        Console.WriteLine("path?");
        return Input.ReadLine() ?? "";
    }
}
