// Stand-in for Unity's SceneManager and AsyncOperation (UnityEngine is not on this machine); scenes are host builders.
namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int scene, frames;

        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.LoadSceneAsync(sceneBuildIndex);
    }
}
