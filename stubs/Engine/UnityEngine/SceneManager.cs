// Stand-in for UnityEngine.SceneManagement: scenes are not written; a load (at the end of the
// frame, as Unity does) destroys the roots not kept by DontDestroyOnLoad (Single mode), makes the
// scene active, lets the host put that scene's root scripts on placeholder objects
// (SceneManager.BuildScene) and then raises sceneLoaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal string m_Name;

        public string name { get { return m_Name ?? ""; } }
    }

    public static class SceneManager
    {
        struct PendingLoad
        {
            internal string name;
            internal LoadSceneMode mode;
            internal AsyncOperation operation;
        }

        static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
        static Scene s_Active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // Set by the host: puts the named scene's root objects in place during a load.
        public static Action<string> BuildScene;

        public static Scene GetActiveScene() { return s_Active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            s_Pending.Add(new PendingLoad { name = sceneName, mode = mode });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            s_Pending.Add(new PendingLoad { name = sceneName, mode = mode, operation = op });
            return op;
        }

        internal static bool HasPendingLoads { get { return s_Pending.Count > 0; } }

        // Runs the loads asked for so far (the player loop calls this at the end of a frame).
        internal static void ProcessLoads()
        {
            while (s_Pending.Count > 0)
            {
                PendingLoad load = s_Pending[0];
                s_Pending.RemoveAt(0);
                if (load.mode == LoadSceneMode.Single)
                {
                    SceneObjects.DestroySceneRoots();
                    s_Active = new Scene { m_Name = load.name };
                }
                Action<string> build = BuildScene;
                if (build != null) build(load.name);
                if (load.operation != null) load.operation.Complete();
                Action<Scene, LoadSceneMode> handler = sceneLoaded;
                if (handler == null) continue;
                try
                {
                    handler(new Scene { m_Name = load.name }, load.mode);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void Reset()
        {
            s_Pending.Clear();
            s_Active = new Scene();
            sceneLoaded = null;
        }
    }
}
