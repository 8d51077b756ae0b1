using System;
using System.Collections.Generic;

/// <summary>
/// Root of the local data file: the cached packs and animations of every user who signed in here.
/// </summary>
[Serializable]
public class LocalData
{
    public List<UserLocalData> Users = new List<UserLocalData>();
}
