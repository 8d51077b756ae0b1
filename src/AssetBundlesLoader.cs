/*
 * Downloads three asset bundles at start-up: XML texts, UI prefabs and animation prefabs. While
 * they download and load, it drives a loading slider and a percentage text. Start finds the
 * GameController, then LoadAssetsVersion fetches a remote version number, keeps the higher of it
 * and the stored one, and starts the three bundle coroutines side by side. Each save routine loads
 * its bundle's assets one by one into a private list and then sets its done flag. HideLoadingPanel
 * acts only once all three flags are set: it hands the animations and XMLs to the GameController,
 * instantiates the UI prefabs and hides the loading UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AssetBundlesLoader : MonoBehaviour {
    public GameObject UiAnimationsParent;
    public Slider LoadingSlider;
    public Text LoadingText;
    public AnimationsPanelController AnimPanel;
    public Image LoadingImage;

    private GameController _gameController;

    /// <summary>
    /// Each value is the share of the slider a bundle adds, once while downloading and once while
    /// loading its assets; (0.15 + 0.15 + 0.2) × 2 = 1.0 fills the slider.
    /// </summary>
    private float _xmlPercent = 0.15f;
    private float _uiPercent = 0.15f;
    private float _animPercent = 0.2f;

    private List<TextAsset> _xml = new List<TextAsset>();
    private List<GameObject> _anim = new List<GameObject>();
    private List<GameObject> _uiAnim = new List<GameObject>();

    private string _assetsVersionUrl = "https://bundles.example/AssetBundles/Windows/AssetsVersion";
    private int _assetsVersion = 0;

    private string _xmlBundleUrl = "https://bundles.example/AssetBundles/Windows/xml/xmls";
    private string _uiBundleUrl = "https://bundles.example/AssetBundles/Windows/uiprefabs/uiprefabs";
    private string _animBundleUrl = "https://bundles.example/AssetBundles/Windows/animprefabs/animprefabs";
    private bool _xmlDownload = false;
    private bool _uiDownload = false;
    private bool _animDownload = false;

    /// <summary>
    /// This one signature lets LoadBundle start whichever of SaveXml, SaveUI or SaveAnimations
    /// matches its bundle.
    /// </summary>
    private delegate IEnumerator SaveData(AssetBundle bundle);

    // Use this for initialization
    private void Start() {
        // The scene must contain an object tagged GameController that carries a GameController
        // component; otherwise GetComponent is called on null and Start throws.
        _gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        StartCoroutine(LoadAssetsVersion());
    }


    private IEnumerator LoadAssetsVersion() {
        int localVersion = PlayerPrefs.GetInt("AssetBundlesVersion");
        _assetsVersion = localVersion;
        int version = 0;
        WWW www = new WWW(_assetsVersionUrl);

        yield return www;

        // On error the bundles still load using the stored version. The dialog appears only when
        // no version was ever stored, since PlayerPrefs.GetInt then returns 0.
        if (www.error != null) {
            Debug.Log("AssetVersion WWW download had an error:" + www.error);
            if(localVersion == 0) {
                DialogBoxes.CallErrorBox("Connection error!", "Application need internet connection to load data. Try again later.");
            }
        } else {
            // int.Parse throws on a response that is not an integer, which ends this coroutine
            // before LoadBundles runs.
            version = int.Parse(www.text);
            // The version only moves upward: remote 5 over local 3 is stored and used, while
            // remote 2 leaves 3 in use.
            if(version > localVersion) {
                PlayerPrefs.SetInt("AssetBundlesVersion", version);
                _assetsVersion = version;
            }
        }
        // Reached on both paths, so a failed version check does not stop the bundle downloads.
        LoadBundles();
    }

    private void LoadBundles() {
        StartCoroutine(LoadBundle(_xmlBundleUrl, SaveXml, _xmlPercent));
        StartCoroutine(LoadBundle(_uiBundleUrl, SaveUI, _uiPercent));
        StartCoroutine(LoadBundle(_animBundleUrl, SaveAnimations, _animPercent));
    }

    private IEnumerator LoadBundle(string bundleUrl, SaveData saveFunc, float progressMul) {
        float prevProgress = 0;

        // The version acts as the cache key: a cached bundle with the same version is reused, and
        // a higher version downloads the bundle again.
        WWW www = WWW.LoadFromCacheOrDownload(bundleUrl, _assetsVersion);
        while (!www.isDone) {
            // Only the change since the last frame is added, scaled by the share; progress going
            // from 0.4 to 0.7 with share 0.2 adds 0.06.
            LoadingSlider.value += (www.progress - prevProgress) * progressMul;
            prevProgress = www.progress;
            UpdateLoadingText();
            yield return null;
        }

        // Adds whatever part of the share is left, so the download phase adds exactly progressMul
        // in total, on error too.
        LoadingSlider.value += (1f - prevProgress) * progressMul;

        // After an error the save routine never starts, so its flag stays false and the loading
        // panel is not hidden.
        if (www.error != null) {
            Debug.Log("WWW download had an error:" + www.error + " - " + bundleUrl);
            DialogBoxes.CallErrorBox("Connection error!", "Application need internet connection to load data. Try again later.");
        } else {
            StartCoroutine(saveFunc(www.assetBundle));
        }
    }

    private void CloseApplacationOnError() {
        Application.Quit();
    }

    private IEnumerator SaveXml(AssetBundle bundle) {
        string[] objectNames = bundle.GetAllAssetNames();
        foreach (string assetName in objectNames) {
            AssetBundleRequest bundleRequest = bundle.LoadAssetAsync(assetName);
            float prevVal = 0;
            while (!bundleRequest.isDone) {
                // Per-frame steps are divided by count + 1 and the final step below by count, so
                // each asset adds at most its part of the share.
                AddProgress(prevVal, bundleRequest.progress, _xmlPercent , objectNames.Length + 1);
                prevVal = bundleRequest.progress;
                yield return null;
            }


            // The final step is divided by the asset count. With 4 assets and share 0.15, an asset
            // that finished before the first check adds 0.0375, so all 4 together add the full
            // 0.15.
            AddProgress(prevVal, 1, _xmlPercent, objectNames.Length);
            // The as cast gives null for an asset that is not a TextAsset, and that null is still
            // added to the list.
            _xml.Add(bundleRequest.asset as TextAsset);
        }

        _xmlDownload = true;
        HideLoadingPanel();
        yield break;
    }

    private IEnumerator SaveUI(AssetBundle bundle) {
        string[] objectNames = bundle.GetAllAssetNames();
        foreach (string assetName in objectNames) {
            AssetBundleRequest bundleRequest = bundle.LoadAssetAsync(assetName);
            float prevVal = 0;

            while (!bundleRequest.isDone) {
                AddProgress(prevVal, bundleRequest.progress, _uiPercent, objectNames.Length + 1);
                prevVal = bundleRequest.progress;
                yield return null;
            }

            AddProgress(prevVal, 1, _uiPercent, objectNames.Length);
            // As with the XMLs, an asset that is not a GameObject is added as null.
            _uiAnim.Add(bundleRequest.asset as GameObject);
        }

        _uiDownload = true;
        HideLoadingPanel();
        yield break;
    }

    private IEnumerator SaveAnimations(AssetBundle bundle) {
        string[] objectNames = bundle.GetAllAssetNames();
        foreach (string assetName in objectNames) {
            AssetBundleRequest bundleRequest = bundle.LoadAssetAsync(assetName);
            float prevVal = 0;

            while (!bundleRequest.isDone) {
                AddProgress(prevVal, bundleRequest.progress, _animPercent, objectNames.Length + 1);
                prevVal = bundleRequest.progress;
                yield return null;
            }

            AddProgress(prevVal, 1, _animPercent, objectNames.Length);
            _anim.Add(bundleRequest.asset as GameObject);
        }

        _animDownload = true;
        HideLoadingPanel();
        yield break;
    }

    private void HideLoadingPanel() {
        // Each of the three save routines calls this method; whichever finishes last passes the
        // check and publishes everything.
        if (_xmlDownload && _uiDownload && _animDownload) {
            foreach (GameObject animation in _anim) {
                _gameController.Animations.Add(animation);
            }

            foreach (TextAsset xml in _xml) {
                _gameController.XMLs.Add(xml);
            }

            foreach(GameObject uiAnim in _uiAnim) {
                GameObject inst = Instantiate(uiAnim);
                inst.transform.SetParent(UiAnimationsParent.transform);
                // SetParent keeps the world transform by default, which can change the local
                // scale, so the scale is set back to one.
                inst.GetComponent<RectTransform>().localScale = Vector3.one;
            }

            // Runs only after every UI instance has been parented, so the scaling sees all of
            // them.
            AnimPanel.ScaleUIAnimations();

            // Makes the image fully transparent, keeping its RGB, before it is deactivated.
            LoadingImage.color = new Color(LoadingImage.color.r, LoadingImage.color.g, LoadingImage.color.b, 0);
            LoadingSlider.gameObject.SetActive(false);
            LoadingImage.gameObject.SetActive(false);

        }
    }

    private void AddProgress(float prevVal, float progress, float multiplier, float divider) {
        LoadingSlider.value += (progress - prevVal) * multiplier  / divider;
        UpdateLoadingText();
    }

    private void UpdateLoadingText() {
        // The slider value is read as a fraction: 0.456 shows as "LOADING 46%".
        LoadingText.text = "LOADING " + Mathf.RoundToInt(LoadingSlider.value * 100).ToString() + "%";
    }
}
