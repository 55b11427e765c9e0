// Stand-in for ClockStone AudioToolkit's AudioController: Play makes a silent AudioObject GameObject (name = audio id); category and global volumes are kept and read back.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    // Headless there is no Inspector configuration: unknown categories are made on first use, plain
    // Play puts its object in DefaultCategory and PlayMusic in MusicCategory.
    public const string DefaultCategory = "SFX";
    public const string MusicCategory = "Music";

    static AudioController instance;

    readonly Dictionary<string, AudioCategory> categories = new Dictionary<string, AudioCategory>();
    readonly List<AudioObject> spawned = new List<AudioObject>();
    float globalVolume = 1f;
    AudioObject music;

    public static AudioController Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("AudioController");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AudioController>();
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    //--------------------------------------------------------------------------
    public static AudioObject Play(string audioID)
    {
        return Instance.Spawn(audioID, DefaultCategory, null, null, 1f, 0f);
    }

    public static AudioObject Play(string audioID, Transform parentObj)
    {
        return Instance.Spawn(audioID, DefaultCategory, parentObj, null, 1f, 0f);
    }

    /// <summary>
    /// startTime is ignored in this stub, whereas AudioToolkit starts the clip at that offset.
    /// </summary>
    public static AudioObject Play(string audioID, Transform parentObj, float volume, float delay = 0f, float startTime = 0f)
    {
        return Instance.Spawn(audioID, DefaultCategory, parentObj, null, volume, delay);
    }

    public static AudioObject Play(string audioID, Vector3 worldPosition, Transform parentObj = null)
    {
        return Instance.Spawn(audioID, DefaultCategory, parentObj, worldPosition, 1f, 0f);
    }

    public static AudioObject Play(string audioID, Vector3 worldPosition, Transform parentObj, float volume, float delay = 0f, float startTime = 0f)
    {
        return Instance.Spawn(audioID, DefaultCategory, parentObj, worldPosition, volume, delay);
    }

    public static AudioObject Play(string audioID, float volume, float delay = 0f, float startTime = 0f)
    {
        return Instance.Spawn(audioID, DefaultCategory, null, null, volume, delay);
    }

    public static bool IsPlaying(string audioID)
    {
        foreach (AudioObject obj in Instance.Live())
        {
            if (obj.audioID == audioID && obj.IsPlaying())
                return true;
        }
        return false;
    }

    //--------------------------------------------------------------------------
    // The music object hangs under the controller, so it outlives scene loads like the controller.
    public static AudioObject PlayMusic(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f)
    {
        AudioController c = Instance;
        if (c.music != null)
            c.music.Stop();
        c.music = c.Spawn(audioID, MusicCategory, c.transform, null, volume, delay);
        return c.music;
    }

    public static bool PauseMusic(float fadeOut = 0f)
    {
        AudioController c = Instance;
        if (c.music == null)
            return false;
        c.music.Pause(fadeOut);
        return true;
    }

    public static bool UnpauseMusic(float fadeIn = 0f)
    {
        AudioController c = Instance;
        if (c.music == null || !c.music.IsPaused(true))
            return false;
        c.music.Unpause(fadeIn);
        return true;
    }

    //--------------------------------------------------------------------------
    public static AudioCategory GetCategory(string name)
    {
        AudioController c = Instance;
        AudioCategory cat;
        if (!c.categories.TryGetValue(name, out cat))
        {
            cat = new AudioCategory(name);
            c.categories[name] = cat;
        }
        return cat;
    }

    public static float GetCategoryVolume(string name)
    {
        return GetCategory(name).Volume;
    }

    public static void SetCategoryVolume(string name, float volume)
    {
        GetCategory(name).Volume = volume;
    }

    public static float GetGlobalVolume()
    {
        return Instance.globalVolume;
    }

    public static void SetGlobalVolume(float volume)
    {
        Instance.globalVolume = volume;
    }

    //--------------------------------------------------------------------------
    AudioObject Spawn(string audioID, string categoryName, Transform parent, Vector3? worldPosition, float volume, float delay)
    {
        var go = new GameObject(audioID);
        if (parent != null)
        {
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
        }
        if (worldPosition.HasValue)
            go.transform.position = worldPosition.Value;

        AudioCategory cat = GetCategory(categoryName);
        var item = new AudioItem { Name = audioID, category = cat };
        AudioObject obj = go.AddComponent<AudioObject>();
        obj.Init(audioID, cat, item, new AudioSubItem { item = item }, volume);
        obj.Play(delay);
        if (spawned.Count >= 256)
            spawned.RemoveAll(o => o == null);
        spawned.Add(obj);
        return obj;
    }

    List<AudioObject> Live()
    {
        spawned.RemoveAll(o => o == null);
        return new List<AudioObject>(spawned);
    }
}
