/*
 * Holds a slider's minimum, maximum and current value. It can be built as all zeros, from an XML
 * element's Min, Max and Val children, or from three floats.
 */
using UnityEngine;
using System.Xml;

[System.Serializable]
public class SliderInfo 
{
    public float Min;
    public float Max;
    public float Val;

    public SliderInfo()
    {
        Min = 0;
        Max = 0;
        Val = 0;
    }

    public SliderInfo(XmlNode xmlNode)
    {
        Min = XmlParser.GetFloatValueFromNode(xmlNode, "Min");
        Max = XmlParser.GetFloatValueFromNode(xmlNode, "Max");
        Val = XmlParser.GetFloatValueFromNode(xmlNode, "Val");
    }

    public SliderInfo(float min, float max, float val)
    {
        Min = min;
        Max = max;
        Val = val;
    }
}
