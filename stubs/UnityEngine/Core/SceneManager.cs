// Stand-in for Unity's UnityEngine.SceneManagement: scenes are the code that src/Scenes registers.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineLoop.RequestScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineLoop.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = EngineLoop.ActiveScene }; }
    }
}
