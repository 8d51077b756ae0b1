/*
 * Describes one UI animation entry. It is built either from an XML node holding its name, bundle
 * URL, XML name, user type and server version, or directly for an animation that already exists in
 * the app. PlayerPrefs keys built from Name store the last saved version and URL. GetVersion
 * reports the larger of the local and server numbers. Loaded, StartLoad and UIAnim are public
 * state, and only the second constructor sets them.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.Events;

public class AnimationXmlInfo {
    public string Name;

    public string UIAnimBundleURL;
    public string AnimXmlName;
    public int UserType;

    public GameObject UIAnim;
    public TextAsset AnimXml;

    public UIAnimController UIAnimController;

    public bool Loaded = false;
    public bool StartLoad = false;

    private int _uIAnimationLocalVersion;

    private int _serverVersion;

    private UnityAction<AnimationXmlInfo> _afterLoadingAction;

    public AnimationXmlInfo(XmlNode xmlNode) {
        Name = XmlParser.GetStringValueFromNode(XmlParser.SelectSingleNode(xmlNode, "Name"));
        UIAnimBundleURL = XmlParser.GetStringValueFromNode(XmlParser.SelectSingleNode(xmlNode, "UIAnimURL"));
        AnimXmlName = XmlParser.GetStringValueFromNode(XmlParser.SelectSingleNode(xmlNode, "AnimXMLName"));
        UserType = XmlParser.GetIntValueFromNode(XmlParser.SelectSingleNode(xmlNode, "UserType"));
        Debug.Log("UserType " + UserType);

        _serverVersion = XmlParser.GetIntValueFromNode(XmlParser.SelectSingleNode(xmlNode, "Version"));

        // A saved URL is the sign of an earlier save, and only then is the stored version read.
        // Otherwise -1 lets any server version win in GetVersion; for example, server 3 with
        // nothing saved gives 3.
        if (!PlayerPrefs.GetString("UIAnimPrevURL " + Name).Equals("")) {
            _uIAnimationLocalVersion = PlayerPrefs.GetInt("UIAnimVersion " + Name);
        } else {
            _uIAnimationLocalVersion = -1;
        }
    }

    //Для нативного уи анима
    public AnimationXmlInfo(string name, GameObject anim, string xmlName) {
        // The entry starts as already loaded, with both versions at 0 and no bundle URL.
        Name = name;
        UIAnimBundleURL = "";
        AnimXmlName = xmlName;

        UIAnim = anim;
        Loaded = true;
        StartLoad = true;

        _serverVersion = 0;
        _uIAnimationLocalVersion = 0;
    }

    public int GetVersion() {
        return Mathf.Max(_uIAnimationLocalVersion, _serverVersion);
    }

    public void SaveUIAnimVersion(int version) {
        // Both keys are written because the XML constructor checks the URL key before it reads the
        // version key.
        PlayerPrefs.SetInt("UIAnimVersion " + Name, version);
        PlayerPrefs.SetString("UIAnimPrevURL " + Name, UIAnimBundleURL);
    }

    public override string ToString() {
        return "UIAnim " + Name + "; URL " + UIAnimBundleURL + "; StartLoad " + StartLoad + "; Loaded " + Loaded + "; Anim " + UIAnim;
    }
}
