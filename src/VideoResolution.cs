/*
 * Reads one Resolution element's display name and integer width and height from ResolutionName,
 * ResolutionWidth and ResolutionHeight.
 */
using UnityEngine;
using System.Xml;

public class VideoResolution {

    public string Name;
    public int Width;
    public int Height;


    public VideoResolution(XmlNode node)
    {
        Name = XmlParser.GetStringValueFromNode(node, "ResolutionName");
        Width = XmlParser.GetIntValueFromNode(node, "ResolutionWidth");
        Height = XmlParser.GetIntValueFromNode(node, "ResolutionHeight");
    }

}
