// Stand-in for the Unity engine (not Unity's code): scene loading. A scene is a name; the host's
// part names the scenes in the build (Host.SetBuildScenes), and loading one changes the list of
// loaded scenes without making or destroying objects.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An asynchronous load: progress climbs to 0.9 over the frames, and once allowSceneActivation
    /// is true the load ends on a later frame with progress 1 and isDone.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string m_Scene;
        internal SceneManagement.LoadSceneMode m_Mode;
        internal int m_Frames;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public static class SceneManager
    {
        static readonly List<string> s_Build = new List<string>();
        static readonly List<string> s_Loaded = new List<string>();
        static readonly List<AsyncOperation> s_Loading = new List<AsyncOperation>();

        public static int sceneCount => s_Loaded.Count;

        public static int sceneCountInBuildSettings => s_Build.Count;

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (InBuild(sceneName))
            {
                Apply(sceneName, mode);
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!InBuild(sceneName))
            {
                return null;
            }
            var operation = new AsyncOperation { m_Scene = sceneName, m_Mode = mode };
            s_Loading.Add(operation);
            return operation;
        }

        static bool InBuild(string sceneName)
        {
            if (s_Build.Contains(sceneName))
            {
                return true;
            }
            Debug.LogError("Scene '" + sceneName + "' can't be loaded: it is not in the build.");
            return false;
        }

        static void Apply(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                s_Loaded.Clear();
            }
            s_Loaded.Add(sceneName);
        }

        internal static void Advance()
        {
            foreach (AsyncOperation operation in s_Loading.ToArray())
            {
                if (operation.m_Frames < 9)
                {
                    operation.m_Frames++;
                    operation.progress = operation.m_Frames == 9 ? 0.9f : operation.m_Frames * 0.1f;
                }
                else if (operation.allowSceneActivation)
                {
                    Apply(operation.m_Scene, operation.m_Mode);
                    operation.progress = 1;
                    operation.isDone = true;
                    s_Loading.Remove(operation);
                }
            }
        }

        internal static void SetBuild(string[] names)
        {
            Reset();
            s_Build.AddRange(names);
            s_Loaded.Add(names[0]);
        }

        internal static void Reset()
        {
            s_Build.Clear();
            s_Loaded.Clear();
            s_Loading.Clear();
        }
    }
}
