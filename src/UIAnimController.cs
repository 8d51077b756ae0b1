/*
 * Drives one animation entry in a selection list. Its animation is either already in
 * GameController.Animations (AnimNum set) or comes from an asset bundle fetched by URL. On start
 * it reads a stored bundle version from PlayerPrefs, may fetch a server version, and sets the
 * download button to download, update or downloaded. Selecting an entry that has no animation yet
 * first loads the bundle, appends its assets and records their index in AnimNum, then hands the
 * animation and its XML name to GameController.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class UIAnimController : MonoBehaviour
{
	public string AnimXmlURL;
	public string AnimBundleURL;
	public string AnimBundleVersionURL;
	public Color AnimationSelectColor;
	public Button DownloadBtn;
	public Slider DownloadSlider;
	public TextAsset _animXML;
	public string _animXmlName;
	/// <summary>
	/// -1 means the animation is not in GameController.Animations yet. After a bundle loads, it
	/// holds the index of the last asset added.
	/// </summary>
	public int AnimNum = -1;
	public bool Selected = false;

	private string _xmlName;
	
	private GameController _gameController;

	private Image _selectImage;
	private Button _button;
	private Color _normalColor;

	private AnimationXmlInfo _animInfo;

	/// <summary>
	/// Prefix of the PlayerPrefs key. The bundle URL is appended, so each bundle URL keeps its own
	/// stored version.
	/// </summary>
	private const string ANIM_BUNDLE_VERSION_NAME = "AnimationGOVersion";
	/// <summary>
	/// 0 means no version is stored, because PlayerPrefs.GetInt returns 0 for a missing key. The
	/// server value stays 0 until a fetch succeeds.
	/// </summary>
	private int _localBundleVersion = 0;
	private int _serverBundleVersion = 0;

	// Use this for initialization
	void Start () {
		Initialization();
	}

	/// <summary>
	/// Links the info object back to this controller. It starts the XML bundle download only when
	/// no XML is held yet, an XML URL exists and no XML name was set in the inspector.
	/// </summary>
	public void SetAnimInfo(AnimationXmlInfo animinfo) {
		_animInfo = animinfo;
		_animInfo.UIAnimController = this;
		if(_animInfo.AnimXml == null && AnimXmlURL != "" && _animXmlName == "") {
			LoadAnimXML();
		}
	}

	public string GetAnimName() {
		return _animInfo.Name;
	}

	private void Initialization() {
		InitializeVariables();

		// The button starts in the downloaded state (image hidden, not clickable). CheckVersion
		// may change it once the version fetch finishes.
		SetDownloadBtnToDownloaded();
		if(AnimBundleVersionURL != "") {
			StartCoroutine(LoadBundleVersion());
		}

		// An entry with no animation in the list and nothing downloaded stays unclickable until
		// ParseAnimBundle enables it.
		if(AnimNum == -1 && _localBundleVersion == 0) {
			_button.interactable = false;
		}

		if(Selected == true) {
			LoadXml();
		}
	}

	private void InitializeVariables() {
		_gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		_selectImage = transform.GetComponent<Image>();
		_button = GetComponent<Button>();

		_localBundleVersion = PlayerPrefs.GetInt(ANIM_BUNDLE_VERSION_NAME + AnimBundleURL);
	}

	/// <summary>
	/// With AnimNum set, it selects at once unless a remote XML is still pending. Otherwise it
	/// loads the bundle at the locally stored version, and ParseCachedAnimBundle calls back here
	/// once AnimNum is set.
	/// </summary>
	public void LoadXml() {
		if(AnimNum != -1) {
			if(AnimXmlURL != "" && _animInfo.AnimXml == null) {
				DialogBoxes.CallErrorBox("Connection error!", "Sory, but ´" + gameObject.name + "´ animations settings not loaded yet.");
			}
			else {
				//animation click - load xml
				ActionsController.Instance.ClearActions();
				SelectAnimationInUI();
			}
		}
		else {
			// Start a download of the given URL
			StartCoroutine(BundleLoader.LoadFromCacheOrDownloadBundle(AnimBundleURL, _localBundleVersion,
			                                                          ParseCachedAnimation,
			                                                          () => {
				// On failure the same download is started again, and again on each further
				// failure.
				XmlErrorLoading(AnimBundleURL, _localBundleVersion, ParseCachedAnimation);
			}));
		}
	}

	public void SelectAnimationInUI() {
		transform.parent.gameObject.GetComponent<AnimationsSelectController>().SelectNewAnimation(_selectImage, AnimationSelectColor);
		// A built-in animation is no pack's: its render charges none.
		_gameController.CurrentSelectedAnimation = null;
		// AnimNum indexes GameController.Animations. The XML name comes from the linked info when
		// there is one, otherwise from the inspector field.
		_gameController.SetCurrentAnimation(_gameController.Animations[AnimNum], _animInfo != null ? _animInfo.AnimXmlName : _animXmlName);
	}

	/// <summary>
	/// Same flow as LoadXml, but the callback runs after selection. On the bundle path it is passed
	/// through to the loader and then to ParseSavedAnimBundle.
	/// </summary>
	public void LoadSavedAnim(UnityAction initializing) {
		if(AnimNum != -1) {
			if(AnimXmlURL != "" && _animInfo.AnimXml == null) {
				DialogBoxes.CallErrorBox("Connection error!", "Sory, but ´" + gameObject.name + "´ animations settings not loaded yet.");
			}
			else {
				//animation click - load xml
				ActionsController.Instance.ClearActions();
				SelectAnimationInUI();
				initializing.Invoke();
			}
		}
		else {
			Debug.Log("StartLoading");
			StartCoroutine(BundleLoader.LoadFromCacheOrDownloadBundle(AnimBundleURL, _localBundleVersion,
			                                                          ParseSavedAnimBundle,
			                                                          () => {
				XmlErrorLoadingSaved(AnimBundleURL, _localBundleVersion, ParseSavedAnimBundle, initializing);
			}, initializing));
		}
	}

	private void XmlErrorLoading(string animBundleURL, int version, UnityAction<AssetBundle> parser) {
		StartCoroutine(BundleLoader.LoadFromCacheOrDownloadBundle(animBundleURL, version,
		                                                          parser,
		                                                          () => {
			XmlErrorLoading(animBundleURL, version, parser);
		}));
	}

	private void XmlErrorLoadingSaved(string animBundleURL, int version, UnityAction<AssetBundle, UnityAction> parser, UnityAction initialization) {
		Debug.Log("In Saved XML Error");
		StartCoroutine(BundleLoader.LoadFromCacheOrDownloadBundle(animBundleURL, version,
		                                                          parser,
		                                                          () => {
			XmlErrorLoadingSaved(animBundleURL, version, parser, initialization);
		}, initialization));
	}

	/// <summary>
	/// Downloads at the highest known version and shows the progress slider in place of the button.
	/// ParseAnimBundle restores the button afterwards.
	/// </summary>
	public void DownloadBtnClick() {
		HideDownloadBtn();
		DownloadSlider.gameObject.SetActive(true);
		StartCoroutine(BundleLoader.LoadFromCacheOrDownloadBundle(AnimBundleURL, GetBundleVersion(),
		                                                          ParseAnimation,
		                                                          () => {
			AnimErrorLoading(AnimBundleURL, GetBundleVersion(), ParseAnimation);
		}));
	}

	private void AnimErrorLoading(string url, int version, UnityAction<AssetBundle> parser) {
		StartCoroutine(BundleLoader.LoadFromCacheOrDownloadBundle(url, version,
		                                                          parser,
		                                                          () => {
			AnimErrorLoading(url, version, parser);
		}));
	}

	/// <summary>
	/// Fetches the server version as plain text. On error it retries only when nothing is stored
	/// locally and the linked info reports Loaded. CheckVersion runs after every attempt, so the
	/// button reflects whatever is known so far.
	/// </summary>
	IEnumerator LoadBundleVersion() {
		var www = new WWW (AnimBundleVersionURL);
		yield return www;
		if(www.error != null) {
			if (_localBundleVersion == 0 && _animInfo != null && _animInfo.Loaded == true) {
				StartCoroutine (LoadBundleVersion ());
			}
		} else {
			Debug.Log(name + " Version - " + www.text);
			_serverBundleVersion = int.Parse (www.text);
		}
		CheckVersion();
	}

	/// <summary>
	/// Example: with local 0, the button shows download whatever the server says. Local 3 and
	/// server 5 shows update. Local 5 and server 5, or a failed fetch leaving the server value at
	/// 0, shows downloaded.
	/// </summary>
	private void CheckVersion() {
		if(_localBundleVersion == 0) {
			SetDownloadBtnToDownload();
		}
		else if(_serverBundleVersion > _localBundleVersion) {
			SetDownloadBtnToUpdate();
		}
		else {
			SetDownloadBtnToDownloaded();
		}
	}

	private void ParseAnimation(AssetBundle bundle) {
		StartCoroutine (ParseAnimBundle (bundle));
	}

	/// <summary>
	/// Loads each asset in turn, mirrors its progress on the slider, appends it to
	/// GameController.Animations and points AnimNum at it. With several assets, AnimNum ends on the
	/// last one. Saving GetBundleVersion lets the stored local version catch up with the server's.
	/// </summary>
	IEnumerator ParseAnimBundle(AssetBundle bundle) {
		string[] assetNames = bundle.GetAllAssetNames();
		foreach (string assetName in assetNames) {
			AssetBundleRequest bundleRequest = bundle.LoadAssetAsync(assetName);
			while (!bundleRequest.isDone) {
				DownloadSlider.value = bundleRequest.progress;
				yield return bundleRequest.isDone;
			}
			
			_gameController.Animations.Add((GameObject)bundleRequest.asset);
			AnimNum = _gameController.Animations.Count - 1;

			DownloadSlider.gameObject.SetActive(false);
			SetDownloadBtnToDownloaded();
			UpdateLocalBundleVersion();
		}
		_button.interactable = true;
	}

	private void ParseCachedAnimation(AssetBundle bundle) {
		StartCoroutine(ParseCachedAnimBundle(bundle));
	}

	IEnumerator ParseCachedAnimBundle(AssetBundle bundle) {
		string[] assetNames = bundle.GetAllAssetNames();
		foreach (string assetName in assetNames) {
			AssetBundleRequest bundleRequest = bundle.LoadAssetAsync(assetName);
			while (!bundleRequest.isDone) {
				yield return bundleRequest.isDone;
			}
			
			_gameController.Animations.Add((GameObject)bundleRequest.asset);
			AnimNum = _gameController.Animations.Count - 1;
		}
		// AnimNum is no longer -1 here, so LoadXml takes the select branch.
		LoadXml();
	}

	public void ParseSavedAnimBundle(AssetBundle bundle, UnityAction initAction) {
		StartCoroutine(ParseCachedAnimBundleSavedAnim(bundle, initAction));
	}

	IEnumerator ParseCachedAnimBundleSavedAnim(AssetBundle bundle, UnityAction initAction) {
		Debug.Log ("InParseCahcedAnimBundle");
		string[] assetNames = bundle.GetAllAssetNames();
		foreach (string assetName in assetNames) {
			AssetBundleRequest bundleRequest = bundle.LoadAssetAsync(assetName);
			while (!bundleRequest.isDone) {
				yield return bundleRequest.isDone;
			}
			
			GameObject animGO = (GameObject)bundleRequest.asset;
			_gameController.Animations.Add(animGO);
			AnimNum = _gameController.Animations.Count - 1;
			Debug.Log("AnimName " + animGO.gameObject.name);
		}
		// Now that AnimNum is set, this call takes the select branch, which then runs initAction.
		LoadSavedAnim(initAction);
	}

	private void UpdateLocalBundleVersion() {
		// Stores the highest known version under this bundle's key, which InitializeVariables
		// reads back on the next start.
		PlayerPrefs.SetInt(ANIM_BUNDLE_VERSION_NAME + AnimBundleURL, GetBundleVersion());
	}

	/// <summary>
	/// Example: local 3 and server 5 gives 5. If the server fetch failed, the server value stays 0
	/// and the local 3 is used.
	/// </summary>
	private int GetBundleVersion() {
		return Mathf.Max(_localBundleVersion, _serverBundleVersion);
	}

	private void CloseApplicationOnError() {
		Application.Quit();
	}

	private void SetDownloadBtnToDownload() {
		DownloadBtn.gameObject.SetActive(true);
		DownloadBtn.GetComponent<Image>().enabled = true;
		DownloadBtn.interactable = true;
	}

	private void SetDownloadBtnToUpdate() {
		DownloadBtn.gameObject.SetActive(true);
		DownloadBtn.GetComponent<Image>().enabled = true;
		DownloadBtn.interactable = true;
	}

	/// <summary>
	/// Keeps the object active but hides its image and blocks clicks, so the button is present yet
	/// invisible and inert.
	/// </summary>
	private void SetDownloadBtnToDownloaded() {
		DownloadBtn.gameObject.SetActive(true);
		DownloadBtn.GetComponent<Image>().enabled = false;
		DownloadBtn.interactable = false;
	}

	private void HideDownloadBtn() {
		DownloadBtn.gameObject.SetActive(false);
	}

	/// <summary>
	/// The XML bundle is requested with the animation bundle's version number and retried on each
	/// failure.
	/// </summary>
	private void LoadAnimXML() {
		StartCoroutine(BundleLoader.LoadFromCacheOrDownloadBundle(AnimXmlURL, GetBundleVersion(),
		                                                          ParseXml,
		                                                          () => {
			LoadAnimXmlError(AnimXmlURL, GetBundleVersion(), ParseXml);
		}));
	}

	private void LoadAnimXmlError(string url, int version, UnityAction<AssetBundle> okAction) {
		StartCoroutine(BundleLoader.LoadFromCacheOrDownloadBundle(url, version,
		                                                          okAction,
		                                                          () => {
			LoadAnimXmlError(url, version, okAction);
		}));
	}

	private void ParseXml(AssetBundle bundle) {
		StartCoroutine (ParseXmlBundle(bundle));
	}

	/// <summary>
	/// Each asset is cast to TextAsset, added to GameController.XMLs and stored on the linked info.
	/// With several assets, the last one remains.
	/// </summary>
	IEnumerator ParseXmlBundle(AssetBundle bundle) {
		string[] assetNames = bundle.GetAllAssetNames();
		foreach (string assetName in assetNames) {
			AssetBundleRequest bundleRequest = bundle.LoadAssetAsync(assetName);
			while (!bundleRequest.isDone) {
				yield return bundleRequest.isDone;
			}
			
			_animXML = (TextAsset) bundleRequest.asset;
			_gameController.XMLs.Add(_animXML);
			_animInfo.AnimXml = _animXML;
			_animInfo.AnimXmlName = _animXML.name;
		}
	}
}
