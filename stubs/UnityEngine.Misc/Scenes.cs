// Stand-in for Unity's UnityEngine.SceneManagement: scenes are not written; loading a scene by name gives an empty scene (objects not kept by DontDestroyOnLoad are destroyed).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Holds one active scene: a Single load empties the engine loop's scene, each load raises
    /// sceneLoaded, and an async load runs when isDone is read two or more frames later.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => true;
        public bool IsValid() => name != null;

        public GameObject[] GetRootGameObjects()
        {
            return new List<GameObject>(EngineLoop.GetRootObjects()).ToArray();
        }
    }

    public static class SceneManager
    {
        private static Scene active = new Scene { name = "Startup", buildIndex = 0 };

        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCount => 1;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                EngineLoop.UnloadScene();
                Time.levelLoadTime = Time.time;
            }
            active = new Scene { name = sceneName, buildIndex = active.buildIndex + 1 };
            Debug.Log($"SceneManager.LoadScene {sceneName}");
            sceneLoaded?.Invoke(active, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return new SceneLoadOperation(sceneName, mode);
        }

        /// <summary>
        /// Finishes at once and unloads nothing, unlike Unity, which unloads the named scene over
        /// later frames.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            op.SetDone();
            return op;
        }

        private sealed class SceneLoadOperation : AsyncOperation
        {
            private readonly string sceneName;
            private readonly LoadSceneMode mode;
            private readonly int startFrame = Time.frameCount;
            private bool loaded;

            public SceneLoadOperation(string sceneName, LoadSceneMode mode)
            {
                this.sceneName = sceneName;
                this.mode = mode;
            }

            public override float progress => loaded ? 1f : Time.frameCount > startFrame ? 0.9f : 0f;

            public override bool isDone
            {
                get
                {
                    if (!loaded && allowSceneActivation && Time.frameCount > startFrame + 1)
                    {
                        loaded = true;
                        LoadScene(sceneName, mode);
                    }
                    return loaded;
                }
            }
        }
    }
}
