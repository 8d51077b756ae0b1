using System;
using System.Collections.Generic;

/// <summary>
/// A purchased pack: how many renders are left on it and the animations it holds. Not the
/// API.Pack of the decrement response.
/// </summary>
[Serializable]
public class Pack
{
    public string Id;
    public int PackId;
    public string Name;
    public int RendersLeft;
    public List<Anim> Animations;

    public Pack(string id, int packId, string name, int rendersLeft, List<Anim> animations)
    {
        Id = id;
        PackId = packId;
        Name = name;
        RendersLeft = rendersLeft;
        Animations = animations;
    }
}
