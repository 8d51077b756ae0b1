/*
 * A settings-panel row for a texture. It assigns one texture to the chosen material slot of each
 * target's MeshRenderer and SkinnedMeshRenderer, and shows the texture as a sprite along with its
 * size. OpenTextureClick lets the user pick an image file, loads it and applies it. An empty path
 * or a missing file leaves the current texture in place.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class TextureProperty : MonoBehaviour
{
    [Header("UI Elements")]
    public Image PropertyImage;
    public Text OptimalSizeText;
    [Header("Property Elements")]
    public Texture2D texture;
    public List<GameObject> Objects;
    public int MaterialNum = 0;

    public void Set(string Text, Texture2D defaultTexture, List<GameObject> Objects, int materialNum)
    {
        this.Objects = Objects;
        texture = defaultTexture;
        MaterialNum = materialNum;

        transform.FindChild("Text").GetComponent<Text>().text = Text;

        SetTexture();
        UpdateUITexture();
        UpdateOptimalText();
    }

    public void OpenTextureClick()
    {
        string path = FileOperations.Open("Select Your Logo Image", GameController.GetLastMediaFolderPath(KnownFolder.Pictures), FileType.Images);
        // An empty path skips all loading.
        if (path != "")
        {
            Texture2D loadedTexture = null;

            Texture2D temp = new Texture2D(0, 0);
            WWW www = new WWW("file:" + path);

            // The last media path is only remembered when the file exists. If it does not, nothing
            // changes.
            if (File.Exists(path))
            {
                GameController.LastMediaPath = path;
                // Loading through WWW into temp supplies the image's width and height, which size
                // the texture that LoadImage then fills from the raw file bytes.
                www.LoadImageIntoTexture(temp);
                var bytes = File.ReadAllBytes(path);

                loadedTexture = new Texture2D(temp.width, temp.height);
                loadedTexture.LoadImage(bytes);
            }
            www.Dispose();
            Destroy(temp);
            if (loadedTexture == null)
                return;

            texture = loadedTexture;
            SetTexture();
            UpdateUITexture();
        }
    }

    public void SetTexture()
    {
        foreach (var item in Objects)
        {
            try
            {
                // A missing renderer or an out-of-range slot throws, and that renderer is skipped.
                item.GetComponent<MeshRenderer>().materials[MaterialNum].mainTexture = texture;
            }
            catch
            {
            }
            try
            {
                item.GetComponent<SkinnedMeshRenderer>().materials[MaterialNum].mainTexture = texture;
            }
            catch
            {
            }
        }
    }

    void UpdateUITexture()
    {
        PropertyImage.gameObject.SetActive(true);
        // The sprite covers the whole texture with a centered pivot, and a new sprite is created
        // on every call.
        PropertyImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    public void UpdateOptimalText()
    {
        OptimalSizeText.text = "Optimal size: " + texture.width + "x" + texture.height;
    }
}
