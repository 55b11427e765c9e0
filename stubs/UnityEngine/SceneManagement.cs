// Stand-in for Unity's UnityEngine.SceneManagement: the active scene name; LoadScene ends the scene and has the start build the next.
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
    }
}
