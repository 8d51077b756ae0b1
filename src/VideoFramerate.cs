/*
 * Reads one framerate element's display name and integer rate from its FramerateName and
 * FramerateVal children.
 */
using UnityEngine;
using System.Xml;

public class VideoFramerate  {

	public string Name;
    public int Framerate;

    public VideoFramerate(XmlNode node)
    {
        Name = XmlParser.GetStringValueFromNode(node, "FramerateName");
        Framerate = XmlParser.GetIntValueFromNode(node, "FramerateVal");
    }

}
