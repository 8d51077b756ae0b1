/*
 * Builds and refreshes the list of animation entries shown in a scrollable UI. Entries start from
 * the StartAnimations prefabs. A remote version number is then fetched and compared with the one
 * stored in PlayerPrefs. The XML asset bundle for the chosen version is loaded through
 * BundleLoader and parsed into more AnimationXmlInfo entries, and the UI list is rebuilt. Each
 * shown entry whose bundle is not yet loaded is downloaded on demand and instantiated through
 * UIAnimSpawner once its asset arrives, while PlayAnim and PlayLoadedAnim look entries up by name.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Xml;
using uCPf;
using UnityEngine.Events;


public class AnimationsController : MonoBehaviour
{
    /// <summary>
    /// Static, so the UI connection error dialog is shown once for all instances; only the download
    /// error callback sets it, and nothing here resets it.
    /// </summary>
    public static bool _uiAnimLoadingError = false;
    public static bool _animXmlLoadingError = false;
    public GameController GameController;
    public List<GameObject> StartAnimations = new List<GameObject>();
    public Scrollbar AnimationsScrollbar;
    public UIAnimSpawner UIAnimSpawner;
    public InputField TagSearch;

    /// <summary>
    /// Index into _usingAnimations of the next entry LoadNextUIAnimations will handle; reset to 0
    /// whenever a new list is set.
    /// </summary>
    int _usingAnimPointer = 0;
    /// <summary>
    /// Can be the same list instance as _animations (see LoadAllAnimations), so entries added to
    /// _animations also appear here.
    /// </summary>
    List<AnimationXmlInfo> _usingAnimations;
    List<AnimationXmlInfo> _animations = new List<AnimationXmlInfo>();

    /// <summary>
    /// Bundle version passed to the cache-or-download loader; starts as the stored PlayerPrefs
    /// value and is raised when the server reports a newer one.
    /// </summary>
    private int _animationsVersion;

    private const string ANIMATIONS_XML_VERSION_URL = "https://animations.example/animationsXml/AnimationsVersion";
    private const string ANIMATIONS_XML_URL = "https://animations.example/animationsXml/animationsxml";

    private const string ANIMATIONS_PLAYER_PREFS_NAME = "AnimationsXMLVertsion";

    /// <summary>
    /// Entries laid out per rebuild; with 250 entries only indexes 0 to 99 are handled and the
    /// pointer stops at 100.
    /// </summary>
    private const int ANIMATIONS_MIN_COUNT = 100;

    void Start()
    {
        Initialization();
    }

    private static bool _animationsXmlLoadingError = false;
    /// <summary>
    /// The local prefabs are added and shown first, so the UI has content before the remote XML
    /// arrives and triggers a second rebuild.
    /// </summary>
    private void Initialization()
    {
        foreach (GameObject go in StartAnimations)
        {
            _animations.Add(new AnimationXmlInfo(go.name, go, go.name));
        }

        LoadAllAnimations();
        StartCoroutine(LoadAnimationsVersion());
    }

    public List<AnimationXmlInfo> GetAnimationsInfo()
    {
        return _animations;
    }

    IEnumerator LoadAnimationsVersion()
    {
        // PlayerPrefs.GetInt returns 0 when the key is absent, so 0 means no version was ever
        // stored.
        int current = PlayerPrefs.GetInt(ANIMATIONS_PLAYER_PREFS_NAME);
        _animationsVersion = current;
        int version = 0;
        WWW www = new WWW(ANIMATIONS_XML_VERSION_URL);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("Animations XML Version WWW download had an error:" + www.error);
            // With no stored version there is no cached bundle to fall back on, so the coroutine
            // restarts itself at once; the static flag keeps the dialog from repeating on each
            // retry.
            if (current == 0)
            {
                if (!_animationsXmlLoadingError)
                {
                    DialogBoxes.CallErrorBox("Connection error!", "Application had an error:couldn't connect to host. We'll try to reconnect.");
                    _animationsXmlLoadingError = true;
                }
                StartCoroutine(LoadAnimationsVersion());
                yield break;
            }
            else
            {
                // A stored version lets the cached bundle for that version be loaded without a
                // connection.
                StartCoroutine(BundleLoader.LoadFromCacheOrDownloadBundle(ANIMATIONS_XML_URL, current,
                    ParseAnimations, () =>
                    {
                        DialogBoxes.CallErrorBox("Connection error!", "Application need internet connection to load Animations.");
                    }));
            }
        }
        else
        {
            // int.Parse throws on non-numeric text, which ends this coroutine without requesting
            // the XML bundle.
            version = int.Parse(www.text);
            // Only a higher server version is saved; with 5 stored and 3 from the server, 5 is
            // kept and the bundle for version 5 is requested.
            if (version > current)
            {
                PlayerPrefs.SetInt(ANIMATIONS_PLAYER_PREFS_NAME, version);
                _animationsVersion = version;
            }
            StartCoroutine(BundleLoader.LoadFromCacheOrDownloadBundle(ANIMATIONS_XML_URL, _animationsVersion,
                   ParseAnimations, () =>
                   {
                       DialogBoxes.CallErrorBox("Connection error!", "Application need internet connection to load Animations.");
                   }));
        }
    }
    void ParseAnimations(AssetBundle bundle)
    {
        StartCoroutine(ParseAnimationsBundle(bundle));
    }

    /// <summary>
    /// When the bundle holds several assets, only the last one loaded is used as the XML text.
    /// </summary>
    IEnumerator ParseAnimationsBundle(AssetBundle bundle)
    {
        TextAsset xmlText = new TextAsset();
        string[] names = bundle.GetAllAssetNames();
        foreach (string assetName in names)
        {
            AssetBundleRequest request = bundle.LoadAssetAsync(assetName);
            // Yielding a non-instruction value waits one frame, so this polls once per frame until
            // the asynchronous load completes.
            while (!request.isDone)
            {
                yield return request.isDone;
            }
            xmlText = (TextAsset)request.asset;
        }
        XmlParser parser = new XmlParser(xmlText);
        XmlNode animationsNode = parser.SelectSingleNodeFromDocument("/Animations");
        XmlNodeList nodeList = XmlParser.SelectNodes(animationsNode, "Animation");
        Debug.Log("Animations Loaded. Count " + nodeList.Count);
        foreach (XmlNode node in nodeList)
        {
            AnimationXmlInfo info = new AnimationXmlInfo(node);
            // Entries with UserType 1 are kept only when GetLicense returns 1; entries of any
            // other UserType are always kept.
            if (LicenseInfo.GetLicense() == 1 || info.UserType != 1)
            {
                _animations.Add(info);
            }
        }

        // Rebuilds the UI from the full list, which now holds the start prefabs followed by the
        // parsed XML entries.
        LoadAllAnimations();
    }

    public void SetNewUIAnimations(List<AnimationXmlInfo> animations)
    {
        _usingAnimations = animations;
        _usingAnimPointer = 0;
        GenerateNewUILayout(ANIMATIONS_MIN_COUNT);
    }

    /// <summary>
    /// Clears the spawner first so the new layout does not stack on the old one.
    /// </summary>
    void GenerateNewUILayout(int count)
    {
        UIAnimSpawner.ClearAllAnimations();
        LoadNextUIAnimations(count);
    }

    void LoadNextUIAnimations(int count)
    {
        int limit = _usingAnimPointer + count;
        // Loaded entries are instantiated now; entries not yet started begin downloading and are
        // instantiated by SaveAnimBundle when done; entries already downloading are skipped and
        // appear only when that download completes.
        while (_usingAnimPointer < _usingAnimations.Count && _usingAnimPointer < limit)
        {
            if (_usingAnimations[_usingAnimPointer].Loaded)
            {
                InstantiateUIAnim(_usingAnimations[_usingAnimPointer]);
            }
            else if (!_usingAnimations[_usingAnimPointer].StartLoad)
            {
                LoadUIAnimation(_usingAnimations[_usingAnimPointer], SaveAnim,
                    () =>
                    {
                        if (!_uiAnimLoadingError)
                        {
                            DialogBoxes.CallErrorBox("Connection error!", "Application had an error:couldn't connect to host. We'll try to reconnect.");
                            _uiAnimLoadingError = true;
                        }
                    });
            }
            // The pointer advances for every entry, whichever branch was taken, so the next call
            // resumes after this batch.
            _usingAnimPointer++;
        }
    }

    void SaveAnim(AssetBundle bundle, AnimationXmlInfo animInfo)
    {
        StartCoroutine(SaveAnimBundle(bundle, animInfo));
    }

    /// <summary>
    /// Setting Loaded keeps later layouts from downloading this entry again; with several assets
    /// the last one is kept, and one instance is created after the loop.
    /// </summary>
    IEnumerator SaveAnimBundle(AssetBundle bundle, AnimationXmlInfo animInfo)
    {
        string[] names = bundle.GetAllAssetNames();
        foreach (string assetName in names)
        {
            AssetBundleRequest request = bundle.LoadAssetAsync(assetName);
            while (!request.isDone)
            {
                yield return request.isDone;
            }
            animInfo.UIAnim = (GameObject)request.asset;
            animInfo.Loaded = true;
        }
        InstantiateUIAnim(animInfo);
    }

    /// <summary>
    /// StartLoad is set before the request so LoadNextUIAnimations does not start a second download
    /// for the same entry.
    /// </summary>
    void LoadUIAnimation(AnimationXmlInfo anim, UnityAction<AssetBundle, AnimationXmlInfo> okAction, UnityAction errorAction)
    {
        anim.StartLoad = true;
        StartCoroutine(BundleLoader.LoadFromCacheOrDownloadBundle(anim.UIAnimBundleURL, anim.GetVersion(),
            okAction, anim, () =>
            {
            ErrorActionRecursion(anim, okAction, errorAction);
            }));
        // The version is saved as soon as the request starts, before it is known to succeed.
        anim.SaveUIAnimVersion(anim.GetVersion());
    }

    /// <summary>
    /// Runs the caller's error handler, then requests the same bundle again, so a failing download
    /// is repeated until it succeeds.
    /// </summary>
    void ErrorActionRecursion(AnimationXmlInfo anim, UnityAction<AssetBundle, AnimationXmlInfo> okAction, UnityAction errorAction)
    {
        errorAction();
        LoadUIAnimation(anim, okAction, errorAction);
    }

    void CreateUIAnimation(AssetBundle bundle, AnimationXmlInfo info)
    {
        StartCoroutine(CreateUIAnim(bundle, info));
    }

    IEnumerator CreateUIAnim(AssetBundle bundle, AnimationXmlInfo xmlInfo)
    {
        string[] names = bundle.GetAllAssetNames();
        foreach (string assetName in names)
        {
            AssetBundleRequest request = bundle.LoadAssetAsync(assetName);
            while (!request.isDone)
            {
                yield return request.isDone;
            }
            xmlInfo.UIAnim = (GameObject)request.asset;
            InstantiateUIAnim(xmlInfo);
        }
    }

    /// <summary>
    /// Names the instance from the Name text with spaces removed, so AnimationLoaded and
    /// GetAnimByName can match it. Four layouts are tried in turn: InfoPanel under the first child,
    /// Name under the first child, InfoPanel under the root, Name under the root. Any missing child
    /// or component throws and falls through to the next; a failure in the last one propagates to
    /// the caller.
    /// </summary>
    GameObject InstantiateUIAnim(AnimationXmlInfo animInfo)
    {
        GameObject anim = Instantiate(animInfo.UIAnim);
        try
        {
            try
            {
                anim.name = anim.transform.GetChild(0).FindChild("InfoPanel").FindChild("Name").GetComponent<Text>().text.Replace(" ", "");
            }
            catch
            {
                anim.name = anim.transform.GetChild(0).FindChild("Name").GetComponent<Text>().text.Replace(" ", "");
            }
        }
        catch
        {
            try
            {
                anim.name = anim.transform.FindChild("InfoPanel").FindChild("Name").GetComponent<Text>().text.Replace(" ", "");
            }
            catch
            {
                anim.name = anim.transform.FindChild("Name").GetComponent<Text>().text.Replace(" ", "");
            }
        }
        anim.GetComponent<UIAnimController>().SetAnimInfo(animInfo);
        UIAnimSpawner.AddAnim(anim);
        return anim;
    }

    public void LoadAllAnimations()
    {
        SetNewUIAnimations(_animations);
    }

    /// <summary>
    /// Unknown names are dropped, and loaded entries come before unloaded ones, each group keeping
    /// request order; names A, B, C with only B loaded give B, A, C.
    /// </summary>
    List<AnimationXmlInfo> GetAnimationsByNames(List<string> animNames)
    {
        List<AnimationXmlInfo> animations = new List<AnimationXmlInfo>();
        List<AnimationXmlInfo> notLoadedAnimations = new List<AnimationXmlInfo>();
        foreach (string name in animNames)
        {
            AnimationXmlInfo anim = GetIUAnimation(name);
            if (anim != null)
            {
                if (anim.Loaded)
                {
                    animations.Add(anim);
                }
                else
                {
                    notLoadedAnimations.Add(anim);
                }
            }
        }

        animations.AddRange(notLoadedAnimations);

        return animations;
    }

    /// <summary>
    /// Spaces are removed on both sides, so "My Anim" and "MyAnim" match each other; the first
    /// match is returned.
    /// </summary>
    AnimationXmlInfo GetIUAnimation(string name)
    {
        foreach (AnimationXmlInfo anim in _animations)
        {
            if (anim.Name.Replace(" ", "") == name.Replace(" ", ""))
            {
                return anim;
            }
        }
        Debug.Log("Animation " + name + " AnimationXmlInfo NOT FOUND!");
        return null;
    }

    /// <summary>
    /// Returns true only when an instance with this name already exists in
    /// GameController.Animations and was selected; otherwise it may start loading through the
    /// entry's UIAnimController and returns false.
    /// </summary>
    public bool PlayAnim(string animName, bool savePrev = true)
    {
        AnimationXmlInfo anim = GetAnimByName(animName);
        if (anim != null)
        {
            if (!AnimationLoaded(animName))
            {
                if (anim.UIAnimController != null)
                {
                    anim.UIAnimController.LoadXml();
                }
                else
                {
                    DialogBoxes.CallErrorBox("Animation Not Loaded!", "Animation " + animName + " not loaded. Please, load animation.");
                }
            }
            else
            {
                SelectAnimationInUI(anim);
                return true;
            }
        }
        else
        {
            DialogBoxes.CallErrorBox("Animation Not Found!", "Error! Animation not found.");
        }
        return false;
    }

    /// <summary>
    /// Same lookup as PlayAnim, but an unloaded entry is asked to load its saved animation and run
    /// the given action instead of loading its XML.
    /// </summary>
    public bool PlayLoadedAnim(string animName, UnityAction action)
    {
        AnimationXmlInfo anim = GetAnimByName(animName);
        if (anim != null)
        {
            if (!AnimationLoaded(animName))
            {
                if (anim.UIAnimController != null)
                {
                    anim.UIAnimController.LoadSavedAnim(action);
                    Debug.Log("XML Not Loaded!!");
                }
                else
                {
                    DialogBoxes.CallErrorBox("Animation Not Loaded!", "Animation " + animName + " not loaded. Please, load animation.");
                }
            }
            else
            {
                SelectAnimationInUI(anim);
                return true;
            }
        }
        else
        {
            DialogBoxes.CallErrorBox("Animation Not Found!", "Error! Animation not found.");
        }
        return false;
    }

    private void SelectAnimationInUI(AnimationXmlInfo anim)
    {
        anim.UIAnimController.SelectAnimationInUI();
    }

    /// <summary>
    /// Exact name comparison with no space removal.
    /// </summary>
    bool AnimationLoaded(string name)
    {
        foreach (GameObject anim in GameController.Animations)
        {
            if (anim.name == name)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike GetIUAnimation, spaces are removed only from the stored name, so "MyAnim" finds "My
    /// Anim" but "My Anim" finds nothing.
    /// </summary>
    AnimationXmlInfo GetAnimByName(string name)
    {
        foreach (AnimationXmlInfo anim in _animations)
        {
            if (anim.Name.Replace(" ", "") == name)
            {
                return anim;
            }
        }
        return null;
    }
}
