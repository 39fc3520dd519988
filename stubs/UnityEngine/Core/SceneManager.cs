// Stand-in for UnityEngine.SceneManagement: scenes are names only; a load clears non-kept roots at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static readonly List<string> known = new List<string>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { pending.Add((sceneName, mode, null)); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add((sceneName, mode, op));
            return op;
        }

        internal static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                var p = pending[0];
                pending.RemoveAt(0);
                Load(p.name, p.mode);
                if (p.op != null) p.op.isDone = true;
            }
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var go in PlayerLoop.LiveObjects())
                    if ((object)go.transform.parentField == null && !go.dontDestroyOnLoad) PlayerLoop.DestroyNow(go);
            if (!known.Contains(sceneName)) known.Add(sceneName);
            var scene = new Scene { name = sceneName, buildIndex = known.IndexOf(sceneName) };
            if (mode == LoadSceneMode.Single) active = scene;
            foreach (var go in PlayerLoop.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) Lifecycle.CallWithArg(mb, "OnLevelWasLoaded", scene.buildIndex);
            }
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static void ResetState()
        {
            pending.Clear();
            active = new Scene { name = "", buildIndex = -1 };
        }
    }
}
