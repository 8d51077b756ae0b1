using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads the animation and catalogue XML. Callers chain lookups without null checks, so a missing
/// node reads as an empty string or 0, and a missing list as an empty one. Numbers are read in the
/// invariant culture, so "0.5" means one half whatever the machine's language.
/// </summary>
public class XmlParser
{
    private static readonly XmlNodeList EmptyNodeList = new XmlDocument().ChildNodes;

    private XmlDocument _document = new XmlDocument();

    public XmlParser(TextAsset xml)
    {
        _document.LoadXml(xml.text);
    }

    public XmlNode SelectSingleNodeFromDocument(string xpath)
    {
        return _document.SelectSingleNode(xpath);
    }

    public static XmlNode SelectSingleNode(XmlNode node, string xpath)
    {
        return node == null ? null : node.SelectSingleNode(xpath);
    }

    public static XmlNodeList SelectNodes(XmlNode node, string xpath)
    {
        return node == null ? EmptyNodeList : node.SelectNodes(xpath);
    }

    public static string GetStringValueFromNode(XmlNode node)
    {
        return node == null ? "" : node.InnerText;
    }

    public static string GetStringValueFromNode(XmlNode node, string childName)
    {
        return GetStringValueFromNode(SelectSingleNode(node, childName));
    }

    /// <summary>
    /// Text that is not a whole number, like a missing node, gives 0.
    /// </summary>
    public static int GetIntValueFromNode(XmlNode node)
    {
        int value;
        int.TryParse(GetStringValueFromNode(node), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        return value;
    }

    public static int GetIntValueFromNode(XmlNode node, string childName)
    {
        return GetIntValueFromNode(SelectSingleNode(node, childName));
    }

    /// <summary>
    /// Text that is not a number, like a missing node, gives 0.
    /// </summary>
    public static float GetFloatValueFromNode(XmlNode node)
    {
        float value;
        float.TryParse(GetStringValueFromNode(node), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        return value;
    }

    public static float GetFloatValueFromNode(XmlNode node, string childName)
    {
        return GetFloatValueFromNode(SelectSingleNode(node, childName));
    }
}
