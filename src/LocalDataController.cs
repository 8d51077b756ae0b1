using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the local pack data of every user in one encrypted file under persistentDataPath. It is
/// read in Awake, before PacksController asks for it in Start, and written again whenever a
/// user's data changes.
/// </summary>
public class LocalDataController : MonoBehaviour
{
    private const string LOCAL_DATA_FILE_NAME = "/LocalData.dat";

    private static LocalDataController msInstance;
    public static LocalDataController Instance { get { return msInstance; } }

    private LocalData _localData;

    void Awake()
    {
        msInstance = this;
        LoadLocalData();
    }

    /// <summary>
    /// Returns null for a user with no local data yet.
    /// </summary>
    public UserLocalData GetUserLocalDataById(string userId)
    {
        foreach (UserLocalData userData in _localData.Users)
        {
            if (userData.UserId == userId)
            {
                return userData;
            }
        }

        return null;
    }

    /// <summary>
    /// The fresh packs replace the kept ones, and a pack that the server no longer lists is
    /// dropped. Renders not yet sent stay with their pack.
    /// </summary>
    public void MergeUserLocalPacks(string userId, List<Pack> packs)
    {
        UserLocalData userData = GetUserLocalDataById(userId);
        if (userData == null)
        {
            userData = new UserLocalData(userId);
            _localData.Users.Add(userData);
        }

        List<LocalPack> localPacks = new List<LocalPack>();
        foreach (Pack pack in packs)
        {
            LocalPack localPack = new LocalPack(pack);
            foreach (LocalPack oldPack in userData.LocalPacks)
            {
                if (oldPack.Pack.PackId == pack.PackId)
                {
                    localPack.RendersNotSended = oldPack.RendersNotSended;
                    break;
                }
            }

            localPacks.Add(localPack);
        }

        userData.LocalPacks = localPacks;
        SaveLocalData();
    }

    public void SaveLocalData()
    {
        Serializator.SerializeLocalData(_localData, GetLocalDataPath());
    }

    /// <summary>
    /// A missing file, or one that cannot be read back, starts empty local data.
    /// </summary>
    private void LoadLocalData()
    {
        _localData = new LocalData();
        if (File.Exists(GetLocalDataPath()))
        {
            try
            {
                _localData = Serializator.DeserializeLocalData(GetLocalDataPath());
            }
            catch (Exception e)
            {
                // Logged as an error, not an exception, which would start the crash reporter.
                Debug.LogError("Local data can't be read: " + e.Message);
            }
        }
    }

    private static string GetLocalDataPath()
    {
        return Application.persistentDataPath + LOCAL_DATA_FILE_NAME;
    }
}
