// Stand-in for UnityEngine's Application: data folder from GAME_PERSISTENT_PATH, desktop platform, level name, OpenURL logged, Quit flag.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
                path = Path.GetFullPath(path);
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// This is fixed to LinuxPlayer in this stub, while Unity reports the platform it actually
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); PlayerLoop.QuitRequested = true; }
    }
}
