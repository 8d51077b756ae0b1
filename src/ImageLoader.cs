/*
 * Loads image files from disk into textures for use as the logo, with the logo button handing the
 * result to GameController. A file path becomes a Texture2D by reading its bytes and decoding
 * them; a missing file yields null, which OpenLogoClick treats as no change.
 */
using System;
using System.IO;

using UnityEngine;

using UnityEngine.SceneManagement;

public class ImageLoader : MonoBehaviour
{
    private DateTime GetFileLastWriteTime(string filePath)
    {
        return File.GetLastWriteTime(filePath);
    }
    /// <summary>
    /// Missing files give ""; only "\n" characters are removed, so "\r" from Windows line ends
    /// remains.
    /// </summary>
    private string GetDataFromFile(string filePath)
    {

        if (File.Exists(filePath))
        {
            return File.ReadAllText(filePath).Replace("\n", "");
        }
        else
            return "";
    }

    /// <summary>
    /// Works on a copy in Application.dataPath/texture named "image" plus the source extension,
    /// deleting that copy once the texture is built.
    /// </summary>
    private Texture2D GetLogoByPathOld(string path)
    {
        string localPath = CopyImageTexture(path);

        Debug.Log("Opened image ending path: " + path);
        Texture2D texture = new Texture2D(0, 0);

        byte[] imageBytes;

        WWW www = new WWW("file:" + path);
        Texture2D openedTextur = null;


        if (File.Exists(path))
        {
            www.LoadImageIntoTexture(texture);
            imageBytes = File.ReadAllBytes(path);
            openedTextur = new Texture2D(texture.width, texture.height);
            openedTextur.LoadImage(imageBytes);
        }

        if (File.Exists(localPath))
        {
            File.Delete(localPath);
        }
        return openedTextur;
    }

    private string CopyImageTexture(string pathFrom)
    {
        if (!Directory.Exists(Application.dataPath + "/texture"))
            Directory.CreateDirectory(Application.dataPath + "/texture");

        string ext = new FileInfo(pathFrom).Extension;
        string pathTo = Application.dataPath + "/texture/image" + ext;

        Debug.Log("Copying image texture from: " + pathFrom + "; to: " + pathTo);
        File.Copy(pathFrom, pathTo);

        return pathTo;
    }

    /// <summary>
    /// The logo button: the chosen image becomes the logo. A cancelled dialog or a missing file
    /// leaves the logo as it is.
    /// </summary>
    public void OpenLogoClick()
    {
        string path = FileOperations.Open("Select Your Logo Image", GameController.GetLastMediaFolderPath(KnownFolder.Pictures), FileType.Images);
        if (path == "")
            return;
        Texture2D texture = GetLogoByPath(path);
        if (texture == null)
            return;
        GameController.LastMediaPath = path;
        GameController.Instance.SetLogo(texture);
    }

    /// <summary>
    /// The WWW load only sets the initial size; LoadImage then decodes the file bytes into the new
    /// texture, and a path with no file returns null.
    /// </summary>
    private Texture2D GetLogoByPath(string path)
    {
        Debug.Log("Opened image ending path: " + path);
        Texture2D texture = new Texture2D(0, 0);

        byte[] imageBytes;

        WWW www = new WWW("file:" + path);
        Texture2D openedTextur = null;


        if (File.Exists(path))
        {
            www.LoadImageIntoTexture(texture);
            imageBytes = File.ReadAllBytes(path);
            openedTextur = new Texture2D(texture.width, texture.height);
            openedTextur.LoadImage(imageBytes);
        }


        return openedTextur;
    }
}
