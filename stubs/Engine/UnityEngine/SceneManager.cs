// Stand-in for UnityEngine.SceneManagement: scenes are built by code the host registers under each scene's name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single is defined here; Unity's LoadSceneMode also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single }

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

        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return Runtime.LiveObjects().Where(g => g.transform.parent == null && g.SceneHandle == h).ToArray();
        }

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

        public static Scene GetActiveScene() => Runtime.ActiveScene;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        /// <summary>
        /// As in Unity, the scene changes at the start of the next frame, not inside this call.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // An unknown scene name throws ArgumentException in this stub, while Unity logs this
            // message as an error and loads nothing.
            if (!Builders.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            pending = sceneName;
            pendingOperation = null;
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            // A child object is ignored here with no message; Unity also moves only root objects
            // but reports a child as an error.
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
