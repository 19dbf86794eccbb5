// Stand-in for UnityEngine.SceneManagement: scenes are built by code the host registers under each scene's name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly int handle;
        private readonly string sceneName;

        internal Scene(int handle, string name)
        {
            this.handle = handle;
            sceneName = name;
        }

        public string name => sceneName;
        public bool isLoaded => handle != 0 || sceneName != null;
        public bool IsValid() => sceneName != null;
        public int buildIndex => SceneManager.BuildIndexOf(sceneName);
        public int rootCount => GetRootGameObjects().Length;

        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return Runtime.LiveObjects().Where(g => g.transform.parent == null && g.SceneHandle == h).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object obj) => obj is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        internal static readonly List<string> BuildOrder = new List<string>();
        private static string pending;
        private static AsyncOperation pendingOperation;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => BuildOrder.Count;

        internal static int BuildIndexOf(string name) => BuildOrder.IndexOf(name);

        public static Scene GetActiveScene() => Runtime.ActiveScene;

        public static Scene GetSceneAt(int index) => Runtime.ActiveScene;

        public static bool SetActiveScene(Scene scene) => scene == Runtime.ActiveScene;

        public static void LoadScene(int sceneBuildIndex) => LoadScene(BuildOrder[sceneBuildIndex]);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        /// <summary>
        /// As in Unity, the scene changes at the start of the next frame, not inside this call.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!Builders.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            pending = sceneName;
            pendingOperation = null;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(BuildOrder[sceneBuildIndex]);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName, mode);
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go.transform.parent == null) go.SceneHandle = scene.handle;
        }

        internal static void LoadPendingScene()
        {
            if (pending == null) return;
            string name = pending;
            AsyncOperation op = pendingOperation;
            pending = null;
            pendingOperation = null;
            Scene old = Runtime.ActiveScene;
            if (old.name != null && old.name != "") sceneUnloaded?.Invoke(old);
            Scene scene = Runtime.NewScene(name);
            Runtime.BeginDeferAwake();
            try
            {
                Builders[name]();
            }
            finally
            {
                Runtime.EndDeferAwake();
            }
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
            activeSceneChanged?.Invoke(old, scene);
            op?.Complete();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
}
