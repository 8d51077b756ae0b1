/*
 * Reads an element's X, Y and Z children, each naming an axis, into three AxisType fields.
 * AnimationInformation builds one for logo size, one for rotation and one for position.
 */
using System.Xml;
using UnityEngine;

public class AxisRatio : MonoBehaviour
{
    public enum AxisType
    {
        X,
        Y,
        Z,
    }

    public AxisType XAxisRatio;
    public AxisType YAxisRatio;
    public AxisType ZAxisRatio;

    public AxisRatio(XmlNode node)
    {
        string xAxis = XmlParser.GetStringValueFromNode(node, "X");
        string yAxis = XmlParser.GetStringValueFromNode(node, "Y");
        string zAxis = XmlParser.GetStringValueFromNode(node, "Z");

        ParseAxisRatio(ref XAxisRatio, xAxis);
        ParseAxisRatio(ref YAxisRatio, yAxis);
        ParseAxisRatio(ref ZAxisRatio, zAxis);
    }

    /// <summary>
    /// Only an exact, case-sensitive X, Y or Z changes the field. Any other text, lowercase
    /// included, leaves it at its default, AxisType.X.
    /// </summary>
    private void ParseAxisRatio(ref AxisType type, string axisVal)
    {
        if (axisVal == "X")
        {
            type = AxisType.X;
        }
        else if (axisVal == "Y")
        {
            type = AxisType.Y;
        }
        else if (axisVal == "Z")
        {
            type = AxisType.Z;
        }
    }

}
