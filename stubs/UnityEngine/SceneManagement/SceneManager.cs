// Stand-in for UnityEngine.SceneManagement (engine host, not served by any registry): the active
// scene's name and index. Scenes themselves are designer data and are not written: loading one makes
// it active and destroys, at the end of the frame, every root object not kept by DontDestroyOnLoad.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager {
        /// <summary>Scene names by build index, in the order they were first loaded; index 0 is the start scene.</summary>
        static readonly List<string> _names = new List<string>();
        static Scene _active;

        internal static void ResetScenes() {
            _names.Clear();
            _names.Add("Main");
            _active = new Scene { name = "Main", buildIndex = 0 };
        }

        static SceneManager() { ResetScenes(); }

        public static Scene GetActiveScene() { return _active; }

        public static void LoadScene(int sceneBuildIndex) {
            LoadScene(sceneBuildIndex < _names.Count ? _names[sceneBuildIndex] : "Scene" + sceneBuildIndex);
        }

        public static void LoadScene(string sceneName) {
            if (!_names.Contains(sceneName)) _names.Add(sceneName);
            _active = new Scene { name = sceneName, buildIndex = _names.IndexOf(sceneName) };
            foreach (GameObject go in EngineLoop.SceneObjects().ToList())
                if (go.transform.parent == null && !go._keepOnLoad) Object.Destroy(go);
        }
    }
}
