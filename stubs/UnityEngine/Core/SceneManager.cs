// Stand-in for UnityEngine.SceneManagement: scenes are names only; a load clears non-kept roots at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists in this stub; Unity's LoadSceneMode also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static readonly List<string> known = new List<string>();
        static readonly List<(string name, AsyncOperation op)> pending = new List<(string, AsyncOperation)>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            pending.Add((sceneName, op));
            return op;
        }

        internal static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                var p = pending[0];
                pending.RemoveAt(0);
                Load(p.name);
                p.op.isDone = true;
            }
        }

        static void Load(string sceneName)
        {
            foreach (var go in PlayerLoop.LiveObjects())
                if ((object)go.transform.parentField == null && !go.dontDestroyOnLoad) PlayerLoop.DestroyNow(go);
            if (!known.Contains(sceneName)) known.Add(sceneName);
            // Any name loads here, and buildIndex is the order in which names were first loaded,
            // not Unity's build-settings index.
            var scene = new Scene { name = sceneName, buildIndex = known.IndexOf(sceneName) };
            active = scene;
            foreach (var go in PlayerLoop.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) Lifecycle.CallWithArg(mb, "OnLevelWasLoaded", scene.buildIndex);
            }
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }
    }
}
