// Stand-in for Unity's UnityEngine.SceneManagement: the active scene name; LoadScene ends the scene and has the start build the next.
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
        internal string m_name;

        public string name
        {
            get { return m_name ?? ""; }
        }

        public int buildIndex
        {
            get { return EngineHost.SceneNames.IndexOf(name); }
        }
    }

    public static class SceneManager
    {
        internal static string s_active = "";

        public static Scene GetActiveScene()
        {
            return new Scene { m_name = s_active };
        }

        public static void LoadScene(string sceneName)
        {
            EngineHost.RequestScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            EngineHost.RequestScene(sceneName, mode);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            List<string> names = EngineHost.SceneNames;
            if (sceneBuildIndex < 0 || sceneBuildIndex >= names.Count)
            {
                throw new ArgumentException("Scene with build index " + sceneBuildIndex + " is not known; add it to EngineHost.SceneNames.");
            }
            EngineHost.RequestScene(names[sceneBuildIndex], LoadSceneMode.Single);
        }
    }
}
