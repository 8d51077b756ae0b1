/*
 * Parses a TextAsset's XML and builds AnimationInformation from its root Animation element. Each
 * call replaces the stored parser.
 */
using UnityEngine;

public class XmlFileLoader : MonoBehaviour
{
    private XmlParser _xmlParser;

    public AnimationInformation GetAnimationInformationFromXml(TextAsset xml)
    {
        _xmlParser = new XmlParser(xml);
        return new AnimationInformation(_xmlParser.SelectSingleNodeFromDocument("/Animation"));
    }
}
