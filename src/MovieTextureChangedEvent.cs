using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fired with the new movie when a plane's video changes.
/// </summary>
[System.Serializable]
public class MovieTextureChangedEvent : UnityEvent<MovieTexture> { }
