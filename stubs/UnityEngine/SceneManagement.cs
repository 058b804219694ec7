// Stand-in for Unity's UnityEngine.SceneManagement: loads take effect at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EngineHost.RequestLoad(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            EngineHost.RequestLoad(EngineHost.buildList[sceneBuildIndex]);
        }

        /// <summary>
        /// Progress stops at 0.9 until allowSceneActivation is set.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return EngineHost.RequestLoadAsync(EngineHost.buildList[sceneBuildIndex]);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = EngineHost.activeScene };
        }
    }
}
