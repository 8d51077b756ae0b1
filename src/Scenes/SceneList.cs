using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// The scenes of the build, as the player and SceneManager load them by name. Each scene is the
    /// code that creates its objects and connects them (what Unity's scene files held).
    /// </summary>
    public static class SceneList
    {
        public static void Register()
        {
            EngineLoop.RegisterScene("FirstScene", FirstScene.Build);
            EngineLoop.RegisterScene("Advanced", Advanced.Build);
            EngineLoop.RegisterScene("Wizard", Wizard.Build);
        }
    }
}
