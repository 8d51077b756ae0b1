/*
 * Holds the settings for one bundle request: URL, version, an error callback and one of two
 * success callbacks, with Type recording which constructor filled them in.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class BundleInfo
{
    public string URL;
    public int Version;
    public UnityAction<AssetBundle> OkAction;
    public UnityAction<AssetBundle, AnimationXmlInfo> OkAction2;
    public AnimationXmlInfo XmlInfo;
    public UnityAction ErrorAction;
    /// <summary>
    /// Stays -1 only without a constructor; 1 means OkAction is set, 2 means OkAction2 and XmlInfo
    /// are set.
    /// </summary>
    public int Type = -1;

    public BundleInfo(string bundleUrl, int version, UnityAction<AssetBundle> okAction, UnityAction errorAction)
    {
        URL = bundleUrl;
        Version = version;
        OkAction = okAction;
        ErrorAction = errorAction;
        Type = 1;
    }

    public BundleInfo(string bundleUrl, int version, UnityAction<AssetBundle, AnimationXmlInfo> okAction, AnimationXmlInfo xmlInfo, UnityAction errorAction)
    {
        URL = bundleUrl;
        Version = version;
        OkAction2 = okAction;
        XmlInfo = xmlInfo;
        ErrorAction = errorAction;
        Type = 2;
    }
}
