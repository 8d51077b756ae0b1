using System;
using System.Collections.Generic;

/// <summary>
/// What one user has cached locally: the packs with their render counts, and for each pack
/// animation the bundle versions that were last loaded, so they can be read from the cache when
/// the server cannot be reached. Every change is written to the local data file at once.
/// </summary>
[Serializable]
public class UserLocalData
{
    public string UserId;
    public List<Anim> LocalAnimations = new List<Anim>();
    public List<LocalPack> LocalPacks = new List<LocalPack>();

    public UserLocalData(string userId)
    {
        UserId = userId;
    }

    public void UpdateAnimation(Anim anim)
    {
        Anim localAnim = GetLocalAnimation(anim);
        localAnim.Version = anim.Version;
        localAnim.Name = anim.Name;
        CopyUIBundle(anim, localAnim);
        CopyGOBundle(anim, localAnim);
        CopySettingsBundle(anim, localAnim);
        Save();
    }

    public void UpdateAnimationUIBundle(Anim anim)
    {
        CopyUIBundle(anim, GetLocalAnimation(anim));
        Save();
    }

    public void UpdateAnimationGOBundle(Anim anim)
    {
        CopyGOBundle(anim, GetLocalAnimation(anim));
        Save();
    }

    public void UpdateAnimationSettingsBundle(Anim anim)
    {
        CopySettingsBundle(anim, GetLocalAnimation(anim));
        Save();
    }

    /// <summary>
    /// The server accepted a render charged to the pack.
    /// </summary>
    public void DecrementPackCount(int packId)
    {
        LocalPack localPack = GetLocalPack(packId);
        if (localPack != null)
        {
            localPack.Pack.RendersLeft--;
            Save();
        }
    }

    /// <summary>
    /// A render charged to the pack did not reach the server; it is sent again after the next
    /// pack load.
    /// </summary>
    public void PackDecrementNotSended(int packId)
    {
        LocalPack localPack = GetLocalPack(packId);
        if (localPack != null)
        {
            localPack.RendersNotSended++;
            Save();
        }
    }

    /// <summary>
    /// A render that was not sent before has now reached the server.
    /// </summary>
    public void DecrementNotSendedPacks(int packId)
    {
        LocalPack localPack = GetLocalPack(packId);
        if (localPack != null)
        {
            localPack.RendersNotSended--;
            Save();
        }
    }

    private LocalPack GetLocalPack(int packId)
    {
        foreach (LocalPack localPack in LocalPacks)
        {
            if (localPack.Pack.PackId == packId)
            {
                return localPack;
            }
        }

        return null;
    }

    /// <summary>
    /// An animation seen for the first time is added with no bundles, so only the bundles that
    /// were really loaded get recorded.
    /// </summary>
    private Anim GetLocalAnimation(Anim anim)
    {
        foreach (Anim localAnim in LocalAnimations)
        {
            if (localAnim.Id == anim.Id)
            {
                return localAnim;
            }
        }

        Anim newAnim = new Anim(anim.Id, anim.Version, anim.Name, "", "", "", "", "", "");
        LocalAnimations.Add(newAnim);
        return newAnim;
    }

    private static void CopyUIBundle(Anim from, Anim to)
    {
        to.UIBundleUrl = from.UIBundleUrl;
        to.UIBundleVersion = from.UIBundleVersion;
    }

    private static void CopyGOBundle(Anim from, Anim to)
    {
        to.AnimBundleUrl = from.AnimBundleUrl;
        to.AnimBundleVersion = from.AnimBundleVersion;
    }

    private static void CopySettingsBundle(Anim from, Anim to)
    {
        to.SettingsBundleUrl = from.SettingsBundleUrl;
        to.SettingsBundleVersion = from.SettingsBundleVersion;
    }

    private void Save()
    {
        LocalDataController.Instance.SaveLocalData();
    }
}
