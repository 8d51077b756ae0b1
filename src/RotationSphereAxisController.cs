/*
 * Handle for one rotation axis of a gizmo sphere. Pressing it stores the cursor position and
 * switches its material to the clicked colour, and releasing restores the idle colour. Dragging
 * keeps the stored cursor position current, and GetSign compares the cursor with that position to
 * return +1 or -1. Start must run before any mouse event, because it caches the renderer's
 * per-object material copy.
 */
using UnityEngine;

public class RotationSphereAxisController : MonoBehaviour
{
    public enum AxisType { X, Y, Z }
    public AxisType Axis;
    public float Speed = 0.02f;

    private Vector3 _prevMousePos;
    private Material _material;

    private const float ROTATION_COEF = 4.5f;

    /// <summary>
    /// Idle colours are grey at 0.4 alpha for every axis; the clicked set below differs only in its
    /// 0.7 alpha.
    /// </summary>
    private Color _xStandart = new Color(0.6f, 0.6f, 0.6f, 0.4f);
    private Color _yStandart = new Color(0.6f, 0.6f, 0.6f, 0.4f);
    private Color _zStandart = new Color(0.6f, 0.6f, 0.6f, 0.4f);

    private Color _xClicked = new Color(0.6f, 0.6f, 0.6f, 0.7f);
    private Color _yClicked = new Color(0.6f, 0.6f, 0.6f, 0.7f);
    private Color _zClicked = new Color(0.6f, 0.6f, 0.6f, 0.7f);

    // Use this for initialization
    void Start()
    {
        _material = GetComponent<Renderer>().material;
    }

    void OnMouseDown()
    {
        _prevMousePos = Input.mousePosition;

        switch (Axis)
        {
            case AxisType.X:
                _material.SetColor("_Color", _xClicked);
                break;
            case AxisType.Y:
                _material.SetColor("_Color", _yClicked);
                break;
            case AxisType.Z:
                _material.SetColor("_Color", _zClicked);
                break;
        }
    }

    void OnMouseUp()
    {
        switch (Axis)
        {
            case AxisType.X:
                _material.SetColor("_Color", _xStandart);
                break;
            case AxisType.Y:
                _material.SetColor("_Color", _yStandart);
                break;
            case AxisType.Z:
                _material.SetColor("_Color", _zStandart);
                break;
        }
    }

    /// <summary>
    /// Обработка перетаскивания мыши
    /// </summary>
    void OnMouseDrag()
    {
        if (Input.mousePosition != _prevMousePos)
        {
            _prevMousePos = Input.mousePosition;
        }
    }

    /// <summary>
    /// Определяет знак для поворота
    /// </summary>
    float GetSign()
    {
        Vector3 mouseDelta = Input.mousePosition - _prevMousePos;

        // Sums the delta components, so rightward or upward movement counts as positive; for
        // example, delta (3, -5, 0) sums to -2 and gives -1, and a zero sum gives 1.
        return Mathf.Sign(mouseDelta.x + mouseDelta.y + mouseDelta.z);
    }
}
