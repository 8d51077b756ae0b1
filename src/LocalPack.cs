using System;

/// <summary>
/// A pack as kept in the local data, with the renders charged to it whose decrement request has not
/// reached the server yet.
/// </summary>
[Serializable]
public class LocalPack
{
    public Pack Pack;
    public int RendersNotSended;

    public LocalPack(Pack pack)
    {
        Pack = pack;
    }
}
