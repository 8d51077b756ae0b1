/*
 * Handle on the left or right side of a gizmo sphere for the X or Y axis. Pressing it stores the
 * cursor and raises its material alpha to 0.7, releasing keeps the colour but sets alpha back to
 * 0.4, and dragging keeps the stored cursor position current. CheckRotation turns a set of Euler
 * angles into a +1 or -1 sign based on the axis and side settings.
 */
using UnityEngine;

public class RotationSphereScaler : MonoBehaviour
{
    public enum AxisType { X, Y }
    public enum SideType { Left, Right }

    public AxisType Axis;
    public SideType Side;

    public float Speed = 0.02f;

    private Material _material;
    private Vector3 _prevMousePos;

    // Use this for initialization
    void Start()
    {
        _material = GetComponent<Renderer>().material;
    }

    void OnMouseDown()
    {
        _prevMousePos = Input.mousePosition;

        Color color = _material.GetColor("_Color");

        _material.SetColor("_Color", new Color(color.r, color.g, color.b, 0.7f));
    }

    void OnMouseUp()
    {
        Color color = _material.GetColor("_Color");

        _material.SetColor("_Color", new Color(color.r, color.g, color.b, 0.4f));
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
    /// Считывает знак для поворота центрального сффера, относительно вращающегося по оси
    /// </summary>
    float CheckRotation(Vector3 rotation)
    {
        rotation = NormilizeRotation(rotation);

        // X tests the Y and Z angles, and Y tests the X and Z angles. When exactly one angle of
        // the pair lies past 90 either way, Right yields -1 and Left yields +1; otherwise the
        // signs are reversed.
        if (Axis == AxisType.X)
            if (Side == SideType.Right)
                return ((CheckMaxAngleVal(rotation.y) || CheckMinAngleVal(rotation.y))
                    ^ (CheckMaxAngleVal(rotation.z) || CheckMinAngleVal(rotation.z))) ? -1 : 1;
            else
                return ((CheckMaxAngleVal(rotation.y) || CheckMinAngleVal(rotation.y))
                    ^ (CheckMaxAngleVal(rotation.z) || CheckMinAngleVal(rotation.z))) ? 1 : -1;
        else
        if (Side == SideType.Right)
            return ((CheckMaxAngleVal(rotation.x) || CheckMinAngleVal(rotation.x))
                ^ (CheckMaxAngleVal(rotation.z) || CheckMinAngleVal(rotation.z))) ? -1 : 1;
        else
            return ((CheckMaxAngleVal(rotation.x) || CheckMinAngleVal(rotation.x))
                ^ (CheckMaxAngleVal(rotation.z) || CheckMinAngleVal(rotation.z))) ? 1 : -1;
    }

    bool CheckMaxAngleVal(float angle)
    {
        // True when the remainder by 180 exceeds 90, for example 100, or 280 since 280 % 180 =
        // 100; exactly 90 gives false.
        return (angle % 180) > 90;
    }

    bool CheckMinAngleVal(float angle)
    {
        // C# keeps the dividend's sign, so only negative angles can pass: -100 passes, -80 does
        // not.
        return (angle % 180) <= -90;
    }


    /// <summary>
    /// Приводит значения углов к норме
    /// </summary>
    Vector3 NormilizeRotation(Vector3 rotation)
    {
        return new Vector3(NormilizeAngle(rotation.x),
        NormilizeAngle(rotation.y),
        NormilizeAngle(rotation.z));
    }

    float NormilizeAngle(float angle)
    {
        // Folds angles toward zero when 360 minus the angle is smaller: 300 becomes 60, 200
        // becomes 160, and 100 stays 100.
        if (Mathf.Abs(360 - angle) < angle)
            return (360 - angle);
        else
            return angle;
    }
}
