/*
 * Builds a new resWidth x resHeight texture filled with a background colour and scales an image
 * into a rectangle given as fractions of that canvas, keeping the image's aspect ratio.
 * PasteImageToTexture narrows the rectangle along one axis and centres it. PasteImage then fills
 * each target pixel from the nearest source pixel and copies only pixels whose alpha is above
 * 0.05.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextureCreator : MonoBehaviour
{
    public static Texture2D PasteImageToTexture(Texture2D initialTexture, int resWidth, int resHeight, float xMin, float xMax, float yMin, float yMax, Color backgroundColor)
    {
        Color[] colors = GenerateEmptyTextureColors(resWidth * resHeight, backgroundColor);
       
        Color[] pasteColors = initialTexture.GetPixels();

        float inHeight = yMax - yMin;
        float inWidth = xMax - xMin;
        
        // Checks whether the image, stretched to the full rectangle width, still fits its height.
        // For example, a 200x100 image on a 2048x2048 canvas with the full 0..1 rectangle needs
        // 2048*100/200 = 1024 pixels of height, which is within 2048, so the rectangle height
        // becomes 0.5 and yMin and yMax each move in by 0.25, to 0.25..0.75.
        if (inWidth * resWidth * initialTexture.height / initialTexture.width <= inHeight * resHeight)
        {
            float purposedResHeight = inWidth * resWidth * initialTexture.height / (initialTexture.width * resHeight);
            yMin += (inHeight - purposedResHeight) / 2;
            yMax -= (inHeight - purposedResHeight) / 2;
        }
        else
        {
            // Otherwise the height is fully used and the width is narrowed by the same rule,
            // keeping the rectangle centred horizontally.
            float purposedResWidth = inHeight * resHeight * initialTexture.width / (initialTexture.height * resWidth);
            Debug.Log("Here!!");
            xMin += (inWidth - purposedResWidth) / 2;
            xMax -= (inWidth - purposedResWidth) / 2;
        }

        return PasteImage(colors, pasteColors, resWidth, resHeight, initialTexture.width,  initialTexture.height, xMin, xMax, yMin, yMax);
    }

    private static Texture2D PasteImage(
        Color[] colors,
        Color[] pasteColors,
        int resWidth,
        int resHeight,
        int initTexWidth,
        int initTextHeight,
        float xMin,
        float xMax,
        float yMin,
        float yMax
        )
    {
        // Flooring turns the fractions into pixel bounds; toX and toY are exclusive.
        int fromX = Mathf.FloorToInt(xMin * resWidth);
        int toX = Mathf.FloorToInt(xMax * resWidth);

        int fromY = Mathf.FloorToInt(yMin * resHeight);
        int toY = Mathf.FloorToInt(yMax * resHeight);

        int WidthArea = toX - fromX;
        int HeightArea = toY - fromY;

        for (int y = fromY; y < toY; ++y)
        {
            for (int x = fromX; x < toX; ++x)
            {
                int currentIndex = y * resWidth + x;
                // Both ratios lie in [0, 1), so flooring them times the source size picks the
                // nearest source pixel. GetPixels and SetPixels are row-major from the
                // bottom-left, so the row is multiplied by the width.
                float widthRatio = (float)(x - fromX) / WidthArea;
                float heightRatio = (float)(y - fromY) / HeightArea;

                int pasteIndex = Mathf.FloorToInt(heightRatio * initTextHeight) * initTexWidth + 
                    Mathf.FloorToInt(widthRatio * initTexWidth);

                if (pasteIndex >= pasteColors.Length)
                {
                    // An index outside the source is logged and skipped, so that target pixel
                    // keeps the background colour.
                    Debug.Log("Error!! " + heightRatio + " x " + widthRatio);
                }
                else
                if (pasteColors[pasteIndex].a > 0.05f)
                {
                    // Pixels with alpha of 0.05 or less leave the background showing; copied
                    // pixels replace it outright and are not blended.
                    colors[currentIndex] = pasteColors[pasteIndex];
                }
            }
        }

        // The texture is ARGB32 without mipmaps; Apply uploads the pixels so they can be rendered.
        Texture2D newTexture = new Texture2D(resWidth, resHeight, TextureFormat.ARGB32, false);
        newTexture.SetPixels(colors);
        newTexture.Apply();

        return newTexture;
    }

    private static Color[] GenerateEmptyTextureColors(int count, Color initialColor)
    {
        Color[] colors = new Color[count];
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = initialColor;
        }

        return colors;
    }
}
