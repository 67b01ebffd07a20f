// Stand-in for UnityEngine.SceneManagement: scenes are built by the host's registered builders.
namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode { Single, Additive }

    public struct Scene {
        public string name { get; internal set; }
    }

    public static class SceneManager {
        public static Scene GetActiveScene() => new Scene { name = EngineHost.activeScene };
        // The scene is replaced at the end of the frame.
        public static void LoadScene(string sceneName) => EngineHost.pendingScene = sceneName;
        public static AsyncOperation LoadSceneAsync(string sceneName) {
            AsyncOperation op = new AsyncOperation { sceneName = sceneName };
            EngineHost.asyncLoads.Add(op);
            return op;
        }
    }
}
