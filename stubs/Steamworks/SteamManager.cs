// Stand-in for the Steamworks.NET sample SteamManager component: Steam is not running, so it never initialises.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static SteamManager instance;

    public uint gameId;

    public static bool Initialized { get { return false; } }
    public static bool hasSteamAppIdFile { get; private set; }

    // Like the sample, asking for the instance makes one when the scene has none.
    public static SteamManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("SteamManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SteamManager>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
