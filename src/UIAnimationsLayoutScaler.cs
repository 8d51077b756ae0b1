using UnityEngine;

/// <summary>
/// Sizes the animations layout to its tiles, so the scroll view scrolls over all of them.
/// </summary>
public class UIAnimationsLayoutScaler : MonoBehaviour
{
    public int ColumnsCount = 1;
    public float CellHeight = 100f;
    public float Spacing = 0f;

    /// <summary>
    /// The height fits the rows that count tiles fill. For example, 7 tiles in 3 columns make 3
    /// rows.
    /// </summary>
    public void ResizeAnimationsLayoutGrid(int count)
    {
        int rows = (count + ColumnsCount - 1) / ColumnsCount;
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, rows * (CellHeight + Spacing));
    }

    public void ResizeAfterDownloading()
    {
        ResizeAnimationsLayoutGrid(transform.childCount);
    }
}
