/*
 * Keeps the app's animation catalogue: free animations set up in the inspector, plus pack
 * animations fetched through PacksLoader. It spawns their UI previews and caches downloaded model
 * and settings bundles by animation id. Start must run before LoadPacks, because it wires the
 * loader's events. PacksLoaded then builds the Anim and Pack lists, merges them into the user's
 * local data, resends unsent render decrements and starts the UI bundle downloads. When the fetch
 * yields no packs, cached local data is used if there is any; otherwise the user is logged out.
 * The pack panel lists packs that still have renders for the selected animation and charges one
 * once a render starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using API;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PacksController : MonoBehaviour
{
    [Header("Links")]
    public UIAnimSpawner UIAnimSpawner;

    public PushNotificationsController PushController;

    public GameObject TemplateClubButtons;

    [Header("Record Settings")]
    public GameObject PackSelectPanel;
    public Dropdown PacksDropdown;
    public UiController UIController;

    [Header("Controllers")]
    public GameController GameController;

    [Header("Tags")]
    public InputField TagsSearchInput;

    [Header("Local Free Animations")]
    public List<FreeAnimData> FreeAnimationsData;

    [Header("Debug Info")]
    public Packs LoadedPacks;

    public List<Pack> Packs;
    public List<Anim> Animations;

    /// <summary>
    /// Pairs of animation id and UI prefab from downloaded UI bundles, rebuilt on each
    /// LoadUIAnimations call; a bundle with several assets adds several pairs under one id.
    /// </summary>
    private List<KeyValuePair<string, GameObject>> UIAnimations;
    private List<Anim> _freeAnimations;

    private PacksLoader _packsLoader;
    private LocalDataController _localDataController;
    private RendersDecrementController _rendersDecrement;

    /// <summary>
    /// Counts the UI bundle downloads started by the latest LoadUIAnimations call.
    /// </summary>
    private int _startLoadUIAnim = 0;
    /// <summary>
    /// Counts UI assets loaded plus UI downloads that failed; both paths increment it.
    /// </summary>
    private int _loadUIAnim = 0;

    /// <summary>
    /// Cache of model prefabs: one entry per animation id (the first asset loaded), checked by
    /// LoadAnimGO before any download.
    /// </summary>
    private List<KeyValuePair<string, GameObject>> AnimationsGO = new List<KeyValuePair<string, GameObject>>();
    private List<KeyValuePair<string, TextAsset>>
        AnimationSettings = new List<KeyValuePair<string, TextAsset>>();

    /// <summary>
    /// Set after the first UI load failure and not reset in this class, so that error box appears
    /// at most once per component.
    /// </summary>
    private bool _uiAnimErrorLoading = false;

    /// <summary>
    /// Download coroutines of the latest LoadUIAnimations call, kept so that the next call can stop
    /// them.
    /// </summary>
    private List<Coroutine> _uiAnimLoadingCoroutines = new List<Coroutine>();

    // The packs offered by the pack panel's dropdown, in the order of its entries.
    private List<LocalPack> _packsToRender = new List<LocalPack>();

    #region Loading

    /// <summary>
    /// ConvertFreeAnimData must run before LoadFreeAnimations, which reads the _freeAnimations list
    /// it fills.
    /// </summary>
    private void Start()
    {
        Initialization();
        ConvertFreeAnimData();
        LoadFreeAnimations();
    }

    private void Initialization()
    {
        // Reuses a PacksLoader already on this GameObject, or adds one.
        if (gameObject.GetComponent<PacksLoader>() != null)
        {
            _packsLoader = gameObject.GetComponent<PacksLoader>();
        }
        else
        {
            _packsLoader = gameObject.AddComponent<PacksLoader>();
        }

        // Both listeners are added here, so loader results reach PacksLoaded and LoadingError only
        // after Start has run.
        _packsLoader.PacksLoadedEvent.AddListener(PacksLoaded);
        _packsLoader.ErrorLoading.AddListener(LoadingError);

        _localDataController = GetComponent<LocalDataController>();

        // A new RendersDecrementController is added on every call; PacksLoaded gives it the
        // user's local data.
        _rendersDecrement = gameObject.AddComponent<RendersDecrementController>();
    }

    /// <summary>
    /// Free animations come first, then pack animations, in their list order.
    /// </summary>
    public List<Anim> GetAllAnimations()
    {
        List<Anim> animations = new List<Anim>();

        animations.AddRange(_freeAnimations);

        animations.AddRange(Animations);

        return animations;
    }

    /// <summary>
    /// One Anim per inspector entry, in the same order, using the entry's prefabs and settings
    /// directly instead of bundle URLs.
    /// </summary>
    private void ConvertFreeAnimData()
    {
        _freeAnimations = new List<Anim>();
        foreach (FreeAnimData freeData in FreeAnimationsData)
        {
            _freeAnimations.Add(new Anim(freeData.Id, freeData.Version, freeData.Name,
                freeData.AnimGameObject, freeData.UIGameObject, freeData.SettingsXml));
        }
    }

    /// <summary>
    /// UI previews are spawned for the local free animations first. Then each local animation's
    /// prefab and settings are appended together to GameController's two lists, so each list gains
    /// one item per local animation in the same order.
    /// </summary>
    private void LoadFreeAnimations()
    {
        InstantiateFreeAnimations();
        foreach (Anim anim in _freeAnimations)
        {
            if (anim.IsLocalAnim())
            {
                GameController.Animations.Add(anim.AnimGameObject);
                GameController.XMLs.Add(anim.SettingsXml);
            }
        }
    }

    private void InstantiateFreeAnimations()
    {
        foreach (Anim freeAnim in _freeAnimations)
        {
            InstantiateFreeAnimation(freeAnim);
        }
    }

    private void InstantiateFreeAnimation(Anim anim)
    {
        if (anim.IsLocalAnim())
        {
            InstantiateUIAnim(anim.UIGameObject, anim);
        }
    }

    /// <summary>
    /// Looks up local data by the user id in PacksLoader.UserInfo, which the loader fills when a
    /// load starts.
    /// </summary>
    public UserLocalData GetLocalUserData()
    {
        return _localDataController.GetUserLocalDataById(_packsLoader.UserInfo.data.id);
    }

    /// <summary>
    /// Merges the freshly built Packs list into the stored data of the current user.
    /// </summary>
    public void MergeLocalUserPacks()
    {
        _localDataController.MergeUserLocalPacks(_packsLoader.UserInfo.data.id, Packs);
    }

    /// <summary>
    /// Merge animation data in LocalData.
    /// </summary>
    /// <param name="anim">Animation for merge.</param>
    public void MergeLocalAnimationData(Anim anim)
    {
        UserLocalData localData = GetLocalUserData();
        localData.UpdateAnimation(anim);
    }

    /// <summary>
    /// MergeUI Bundle in LocalData.
    /// </summary>
    /// <param name="anim">Animation for merge.</param>
    public void MergeLocalAnimationUIBundle(Anim anim)
    {
        UserLocalData localData = GetLocalUserData();
        localData.UpdateAnimationUIBundle(anim);
    }

    /// <summary>
    /// Merge GO bundle in LocalData.
    /// </summary>
    /// <param name="anim">Animation for merge.</param>
    public void MergeLocalAnimationGOBundle(Anim anim)
    {
        UserLocalData localData = GetLocalUserData();
        localData.UpdateAnimationGOBundle(anim);
    }

    /// <summary>
    /// Merge Settings bundle in LocalData.
    /// </summary>
    /// <param name="anim">Animation for merge.</param>
    public void MergeLocalAnimationSettingsBundle(Anim anim)
    {
        UserLocalData localData = GetLocalUserData();
        localData.UpdateAnimationSettingsBundle(anim);
    }

    public void LoadPacks()
    {
        _packsLoader.LoadPacksAndAnimations(true);
    }

    /// <summary>
    /// LoadedPacks is assigned before the null check, so it is also cleared when a fetch yields
    /// nothing.
    /// </summary>
    private void PacksLoaded(Packs packs)
    {
        LoadedPacks = packs;

        if (packs == null)
        {
            ConnectionError();
            return;
        }

        Packs = new List<Pack>();
        Animations = new List<Anim>();

        // Each included entry becomes an Anim. Its integer version comes from the anim bundle
        // version string via ParseVersion, so text that does not parse gives version 0.
        for (int i = 0; i < packs.included.Length; i++)
        {
            Animations.Add(new Anim(packs.included[i].id, ParseVersion(packs.included[i].attributes
                    .anim_bundle_version), packs.included[i].attributes.animation_name,
                packs.included[i].attributes.anim_bundle_url,
                packs.included[i].attributes.anim_bundle_version,
                packs.included[i].attributes.ui_bundle_url,
                packs.included[i].attributes.ui_bundle_version,
                packs.included[i].attributes.settings_bundle_url,
                packs.included[i].attributes.settings_bundle_version));
        }

        // Packs are built after Animations because GetPackAnimations resolves a pack's animation
        // ids against that list.
        for (int i = 0; i < packs.data.Length; i++)
        {
            Packs.Add(new Pack(packs.data[i].id, packs.data[i].attributes.pack_id, packs.data[i].attributes.pack_name,
                packs.data[i].attributes.renders_left, GetPackAnimations(packs.data[i].relationships.animations)));
            PushController.AddNotification("Pack Loaded", packs.data[i].attributes.pack_name + " loaded. Now you have more animations.");
        }

        // Order matters: local data is merged first, so the decrement controller and the resend
        // step work on the current pack list.
        MergeLocalUserPacks();
        _rendersDecrement.InitializeLocalData(GetLocalUserData());
        ResendUserNotSendedDecrements();

        List<Anim> animations = new List<Anim>();

        animations.AddRange(_freeAnimations);
        animations.AddRange(Animations);
        // Any pack whose type is "monthly" hides TemplateClubButtons.
        if (HasTemplateClub(packs))
        {
            TemplateClubButtons.SetActive(false);
        }

        // UI previews load for the free animations first, then the pack animations.
        LoadUIAnimations(animations);
    }

    private bool HasTemplateClub(Packs packs)
    {
        foreach (PacksData pack in packs.data)
        {
            if (pack.attributes.type == "monthly")
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Offline fallback. If the user has cached animations, those and the cached packs replace the
    /// lists and the previews are rebuilt. Otherwise an error is shown and a LogoutController is
    /// added to log the user out.
    /// </summary>
    private void ConnectionError()
    {
        UserLocalData userLocalData = GetLocalUserData();
        if (userLocalData != null && userLocalData.LocalAnimations.Count > 0)
        {
            DialogBoxes.CallErrorBox("Connection Failed!",
                "Lost Internet connection. Animations will be loaded from cache.");

            Animations = userLocalData.LocalAnimations;
            Packs = new List<Pack>();

            foreach (LocalPack localPack in userLocalData.LocalPacks)
            {
                Packs.Add(localPack.Pack);
            }

            List<Anim> animations = new List<Anim>();

            animations.AddRange(_freeAnimations);
            animations.AddRange(Animations);
            LoadUIAnimations(animations);
        }
        else
        {
            DialogBoxes.CallErrorBox("Connection Failed!",
                "Lost Internet connection. Try again.");

            LogoutController logoutController = gameObject.AddComponent<LogoutController>();
            logoutController.Logout();
        }
    }

    /// <summary>
    /// Resolves short ids to Anim objects, in the order of the short list. For ids ["7","3"] the
    /// result is the Anim with id 7, then the one with id 3. An id with no match adds nothing, and
    /// an id found twice in Animations adds both copies.
    /// </summary>
    private List<Anim> GetPackAnimations(PackAnimationsShort shortAnimations)
    {
        List<Anim> anims = new List<Anim>();

        foreach (ShortAnimationData animData in shortAnimations.data)
        {
            foreach (Anim anim in Animations)
            {
                if (anim.Id == animData.id)
                {
                    anims.Add(anim);
                }
            }
        }

        return anims;
    }

    /// <summary>
    /// Shows only the code and message of the first entry in the error list.
    /// </summary>
    private void LoadingError(RequestError error)
    {
        DialogBoxes.CallErrorBox("Loading Error", "Error code " + error.errors[0].code + " " + error.errors[0].message);
    }

    /// <summary>
    /// Clears spawned previews, stops the earlier downloads and resets both counters. Local
    /// animations are spawned at once from their own UI prefab. Remote ones start a UI bundle
    /// download with the parsed version, which hands the bundle and animation id to ParseUIAnim or
    /// calls ErrorUIAnimLoading on failure.
    /// </summary>
    private void LoadUIAnimations(List<Anim> animations)
    {
        UIAnimSpawner.ClearAllAnimations();

        // Stopping these before the list is replaced keeps downloads from an earlier call from
        // continuing.
        StopPrevUIAnimLoading();

        _uiAnimLoadingCoroutines = new List<Coroutine>();

        _startLoadUIAnim = 0;
        _loadUIAnim = 0;
        UIAnimations = new List<KeyValuePair<string, GameObject>>();
        foreach (Anim anim in animations)
        {
            if (anim.IsLocalAnim())
            {
                InstantiateFreeAnimation(anim);
            }
            else
            {
                _startLoadUIAnim++;
                _uiAnimLoadingCoroutines.Add(StartCoroutine(BundleLoader.LoadFromCacheOrDownloadBundle(anim.UIBundleUrl,
                    ParseVersion(anim.UIBundleVersion),
                    ParseUIAnim, anim.Id, ErrorUIAnimLoading)));
            }
        }
    }

    private void StopPrevUIAnimLoading()
    {
        foreach (Coroutine coroutine in _uiAnimLoadingCoroutines)
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
        }
    }

    /// <summary>
    /// Asset loading runs as its own coroutine so that this download callback returns immediately.
    /// </summary>
    private void ParseUIAnim(AssetBundle bundle, string animId)
    {
        StartCoroutine(SaveUIAnimBundle(bundle, animId));
    }

    /// <summary>
    /// Each asset in the bundle is loaded asynchronously, cast to GameObject and stored under the
    /// animation id. A preview is then spawned through AddUIAnimToScene, which takes the first
    /// stored prefab for that id, and the UI bundle is recorded in local data.
    /// </summary>
    private IEnumerator SaveUIAnimBundle(AssetBundle bundle, string animId)
    {
        string[] assetNames = bundle.GetAllAssetNames();

        foreach (var assetName in assetNames)
        {
            var assetLoad = bundle.LoadAssetAsync(assetName);

            // Yielding the request waits until the asset has loaded.
            yield return assetLoad;
            UIAnimations.Add(new KeyValuePair<string, GameObject>(animId, (GameObject)assetLoad.asset));
            _loadUIAnim++;
            AddUIAnimToScene(animId);
            // GetAnimById searches only pack animations; local free ones never reach this path.
            MergeLocalAnimationUIBundle(GetAnimById(animId));
        }
    }

    private void AddUIAnimToScene(string animId)
    {
        GameObject prefab = GetUIAnimGOById(animId);
        Anim anim = GetAnimById(animId);
        InstantiateUIAnim(prefab, anim);
    }

    /// <summary>
    /// A null prefab is skipped. The prefab must carry an AnimationUIController, which receives
    /// this controller, the animation and the user's local data.
    /// </summary>
    private void InstantiateUIAnim(GameObject uiAnim, Anim anim)
    {
        if (uiAnim != null)
        {
            GameObject instance = Instantiate(uiAnim);
            UIAnimSpawner.AddAnim(instance);
            instance.GetComponent<AnimationUIController>().AnimInitialization(this, anim, GetLocalUserData());
        }
    }

    private GameObject GetUIAnimGOById(string id)
    {
        foreach (KeyValuePair<string, GameObject> uiAnim in UIAnimations)
        {
            if (uiAnim.Key == id)
                return uiAnim.Value;
        }

        return null;
    }

    private Anim GetAnimById(string id)
    {
        foreach (Anim anim in Animations)
        {
            if (anim.Id == id)
                return anim;
        }

        return null;
    }

    /// <summary>
    /// A failure increments the same counter as a loaded asset, so both counters can be compared
    /// once all downloads finish.
    /// </summary>
    private void ErrorUIAnimLoading()
    {
        _loadUIAnim++;

        if (!_uiAnimErrorLoading)
        {
            DialogBoxes.CallErrorBox("Loading Error", "Error on loading animation ui.");
            _uiAnimErrorLoading = true;
        }
    }

    /// <summary>
    /// Load animation GameObject.
    /// </summary>
    /// <param name="animURL">Animation url.</param>
    /// <param name="animVersion">Animation version</param>
    /// <param name="animId">Animation id.</param>
    /// <param name="loadingProgress">Load progress.</param>
    /// <param name="loadedAction">Loading success.</param>
    /// <param name="loadingError">LOading error.</param>
    public void LoadAnimGO(string animURL, int animVersion, string animId,
        UnityAction<float> loadingProgress, UnityAction<GameObject> loadedAction,
        UnityAction loadingError)
    {
        // On a cache hit the callback runs synchronously. Otherwise the bundle is downloaded, with
        // progress reported through loadingProgress and the prefab handed on via ParseAnimGO.
        GameObject animationGO = GetAnimationGO(animId);
        if (animationGO != null)
        {
            loadedAction.Invoke(animationGO);
        }
        else
        {
            StartCoroutine(
                BundleLoader.LoadFromCacheOrDownloadBundle(animURL, animVersion, ParseAnimGO, animId, loadingError,
                    loadingProgress, loadedAction));
        }
    }

    private void ParseAnimGO(AssetBundle bundle, string animId, UnityAction<GameObject> loadedAction)
    {
        StartCoroutine(SaveAnimGO(bundle, animId, loadedAction));
    }

    private IEnumerator SaveAnimGO(AssetBundle bundle, string animId, UnityAction<GameObject> loadedAction)
    {
        string[] assetNames = bundle.GetAllAssetNames();

        foreach (var assetName in assetNames)
        {
            var assetLoad = bundle.LoadAssetAsync(assetName);

            // Yielding the request waits until the asset has loaded.
            yield return assetLoad;
            // Only the first asset for an id is cached, but loadedAction runs for every asset in
            // the bundle.
            if (!AnimationsGOContainsAnim(animId))
            {
                AnimationsGO.Add(new KeyValuePair<string, GameObject>(animId, (GameObject)assetLoad.asset));
            }

            loadedAction((GameObject)assetLoad.asset);
            MergeLocalAnimationGOBundle(GetAnimById(animId));
        }
    }

    /// <summary>
    /// Check if AnimationsGO list contains animGo by animId.
    /// </summary>
    /// <param name="animId">Animation id.</param>
    /// <returns>Does list contains animation GO.</returns>
    public bool AnimationsGOContainsAnim(string animId)
    {
        foreach (KeyValuePair<string, GameObject> pair in AnimationsGO)
        {
            if (pair.Key.Equals(animId))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Get Animation GO from list by id.
    /// </summary>
    /// <param name="animId">Animation id.</param>
    /// <returns>Animation gameobject.</returns>
    public GameObject GetAnimationGO(string animId)
    {
        foreach (KeyValuePair<string, GameObject> pair in AnimationsGO)
        {
            if (pair.Key.Equals(animId))
            {
                return pair.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Load animation settings.
    /// </summary>
    /// <param name="animSettingsURL">Settings url.</param>
    /// <param name="version">Settings version.</param>
    /// <param name="animId">Animation id.</param>
    /// <param name="loadedAction">Loaded action - TextAsset.</param>
    public void LoadAnimationSettings(string animSettingsURL, int version, string animId,
        UnityAction<float> loadingAction, UnityAction<TextAsset> loadedAction,
        UnityAction loadingError)
    {
        // Same cache-then-download flow as LoadAnimGO, applied to settings text assets.
        TextAsset animSettings = GetAnimationSettings(animId);
        if (animSettings != null)
        {
            loadedAction.Invoke(animSettings);
        }
        else
        {
            StartCoroutine(BundleLoader.LoadFromCacheOrDownloadBundle(animSettingsURL, version,
                ParseAnimationSettings, animId, loadingError, loadingAction, loadedAction));
        }
    }

    private void ParseAnimationSettings(AssetBundle bundle, string animId, UnityAction<TextAsset> loadedAction)
    {
        StartCoroutine(SaveAnimationsSettings(bundle, animId, loadedAction));
    }

    private IEnumerator SaveAnimationsSettings(AssetBundle bundle, string animId, UnityAction<TextAsset> loadedAction)
    {
        string[] assetNames = bundle.GetAllAssetNames();

        foreach (var assetName in assetNames)
        {
            var assetLoad = bundle.LoadAssetAsync(assetName);
            // This waits for the async request itself, as the loads of the preview and model
            // bundles do.
            yield return assetLoad;
            // Only the first settings asset per id is cached, but loadedAction runs for each
            // asset.
            if (!AnimationSettingsContains(animId))
            {
                AnimationSettings.Add(new KeyValuePair<string, TextAsset>(animId, (TextAsset)assetLoad.asset));
            }

            loadedAction((TextAsset)assetLoad.asset);
            MergeLocalAnimationSettingsBundle(GetAnimById(animId));
        }
    }

    /// <summary>
    /// Check if AnimationSettings list contains settings by animId.
    /// </summary>
    /// <param name="animId">Animation id.</param>
    /// <returns>Does list contains animation settings.</returns>
    public bool AnimationSettingsContains(string animId)
    {
        foreach (KeyValuePair<string, TextAsset> pair in AnimationSettings)
        {
            if (pair.Key.Equals(animId))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Get animation settings from list by id.
    /// </summary>
    /// <param name="animId">Animation id.</param>
    /// <returns>Animation settings.</returns>
    public TextAsset GetAnimationSettings(string animId)
    {
        foreach (KeyValuePair<string, TextAsset> pair in AnimationSettings)
        {
            if (pair.Key.Equals(animId))
            {
                return pair.Value;
            }
        }

        return null;
    }

    #endregion

    /// <summary>
    /// Dropdown entries follow the order of _packsToRender, so the dropdown index maps back to a
    /// pack. The count shown subtracts unsent decrements: RendersLeft 10 with RendersNotSended 2
    /// shows "(8 renders left)".
    /// </summary>
    public void ShowPackSelectPanel()
    {
        Anim selectedAnim = GameController.CurrentSelectedAnimation;
        List<LocalPack> availablePacks = SelectAnimationPacksToRender(selectedAnim.Id);
        _packsToRender = availablePacks;
        List<string> optionsNames = new List<string>();
        foreach (LocalPack availablePack in availablePacks)
        {
            optionsNames.Add(availablePack.Pack.Name + " (" +
                             (availablePack.Pack.RendersLeft - availablePack.RendersNotSended) + " renders left)");
        }

        PacksDropdown.ClearOptions();
        PacksDropdown.AddOptions(optionsNames);
        PackSelectPanel.SetActive(true);
    }

    /// <summary>
    /// A pack qualifies when its renders left minus unsent decrements is above zero and it contains
    /// the animation id; break keeps each pack to a single entry.
    /// </summary>
    private List<LocalPack> SelectAnimationPacksToRender(string animId)
    {
        List<LocalPack> availablePacks = new List<LocalPack>();
        UserLocalData localData = GetLocalUserData();
        foreach (LocalPack localPack in localData.LocalPacks)
        {
            if (localPack.Pack.RendersLeft - localPack.RendersNotSended > 0)
            {
                foreach (Anim anim in localPack.Pack.Animations)
                {
                    if (anim.Id.Equals(animId))
                    {
                        availablePacks.Add(localPack);
                        break;
                    }
                }
            }
        }

        return availablePacks;
    }

    /// <summary>
    /// Uses the auth token from the user info that PacksLoader loaded.
    /// </summary>
    public void SendPackRenderDecrementRequest(int packId)
    {
        _rendersDecrement.SendDecrementRender(_packsLoader.UserInfo.data.attributes.auth_token, packId);
    }

    /// <summary>
    /// An animation of a loaded pack renders only through the pack panel, which charges a pack.
    /// </summary>
    public bool IsPackAnimation(Anim anim)
    {
        // False for null, and true only when the id is found among the fetched or cached pack
        // animations.
        return anim != null && GetAnimById(anim.Id) != null;
    }

    /// <summary>
    /// The pack panel's Render button: the pack of the chosen dropdown entry is charged once the
    /// render has started. With no entry (no pack has renders left) nothing is rendered.
    /// </summary>
    public void RenderWithSelectedPack()
    {
        PackSelectPanel.SetActive(false);
        // The index check runs first, so with an empty dropdown RenderVideo is never called. The
        // pack is charged only when RenderVideo returns true.
        if (PacksDropdown.value < _packsToRender.Count && UIController.RenderVideo())
        {
            SendPackRenderDecrementRequest(_packsToRender[PacksDropdown.value].Pack.PackId);
        }
    }

    /// <summary>
    /// One resend request per unsent render: a pack with RendersNotSended 3 sends three requests.
    /// </summary>
    private void ResendUserNotSendedDecrements()
    {
        UserLocalData localData = GetLocalUserData();
        if (localData != null && localData.LocalPacks.Count > 0)
        {
            foreach (LocalPack localPack in localData.LocalPacks)
            {
                if (localPack.RendersNotSended > 0)
                {
                    for (int i = 0; i < localPack.RendersNotSended; i++)
                    {
                        _rendersDecrement.ResendDecrementRender(_packsLoader.UserInfo.data.attributes.auth_token, localPack.Pack.PackId);
                    }
                }
            }
        }
    }

    #region Tags search

    public void SearchTagAnimations()
    {
    }

    /// <summary>
    /// Pack animations are matched first, then free ones, by exact name; the break keeps each
    /// animation to at most one entry.
    /// </summary>
    private List<Anim> GetAnimationsByNames(List<string> animNames)
    {
        List<Anim> anims = new List<Anim>();

        foreach (Anim anim in Animations)
        {
            foreach (string name in animNames)
            {
                if (anim.Name.Equals(name))
                {
                    anims.Add(anim);
                    break;
                }
            }
        }

        foreach (Anim anim in _freeAnimations)
        {
            foreach (string name in animNames)
            {
                if (anim.Name.Equals(name))
                {
                    anims.Add(anim);
                    break;
                }
            }
        }

        return anims;
    }

    /// <summary>
    /// Spaces are removed on both sides before comparing, so "Run Fast" matches "RunFast". Nothing
    /// is played: the method only reports whether the name exists, and shows an error box when it
    /// does not.
    /// </summary>
    public bool PlayAnimation(string animName)
    {
        Debug.Log("Play Animation - " + animName);
        foreach (Anim anim in GetAllAnimations())
        {
            if (anim.Name.Replace(" ", "").Equals(animName.Replace(" ", "")))
            {
                return true;
            }
        }

        DialogBoxes.CallErrorBox("Animation Play Error!", "Animation not found.");
        return false;
    }

    /// <summary>
    /// Spaces are removed only from stored names, so "RunFast" matches a stored "Run Fast", but the
    /// argument "Run Fast" does not. No error box is shown.
    /// </summary>
    public bool PlayAnimation(string animName, UnityAction action)
    {
        foreach (Anim anim in GetAllAnimations())
        {
            if (anim.Name.Replace(" ", "").Equals(animName))
            {
                return true;
            }
        }

        return false;
    }
    #endregion

    /// <summary>
    /// Any parse failure, whether null, non-numeric or out of int range, is logged and yields 0.
    /// For example, "12" gives 12 and "1.2" gives 0.
    /// </summary>
    public static int ParseVersion(string str)
    {
        int version = 0;
        try
        {
            version = int.Parse(str);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

        return version;
    }

    public void ShowTemplateClubButtons()
    {
    }
}
