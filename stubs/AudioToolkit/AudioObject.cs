// Stand-in for ClockStone AudioToolkit's AudioObject: a silent sound whose play/pause/fade state, volume and pitch are kept; Stop destroys it.
using UnityEngine;

public class AudioObject : MonoBehaviour
{
    enum AfterFade { None, Pause, Stop }

    public bool stopAfterFadeOut = true;

    public string audioID { get; private set; }
    public AudioCategory category { get; private set; }
    public AudioItem audioItem { get; private set; }
    public AudioSubItem subItem { get; private set; }
    public float volume { get; set; }
    public float pitch { get; set; }

    bool playing;
    bool paused;
    float delayLeft;
    float fade = 1f;
    float fadeTarget = 1f;
    float fadeSpeed;
    AfterFade afterFade;

    internal void Init(string id, AudioCategory cat, AudioItem item, AudioSubItem sub, float startVolume)
    {
        audioID = id;
        category = cat;
        audioItem = item;
        subItem = sub;
        volume = startVolume * item.Volume * sub.Volume;
        pitch = 1f;
    }

    // The volume as heard: own volume, current fade and the category (with global) volume.
    public float volumeTotal
    {
        get { return volume * fade * (category != null ? category.VolumeTotal : AudioController.GetGlobalVolume()); }
    }

    //--------------------------------------------------------------------------
    public void Play(float delay = 0f)
    {
        playing = true;
        paused = false;
        delayLeft = delay;
        SetFade(1f, 0f, AfterFade.None);
    }

    public void Stop()
    {
        Stop(0f);
    }

    public void Stop(float fadeOutTime)
    {
        if (fadeOutTime > 0f && playing && !paused)
        {
            SetFade(0f, fadeOutTime, AfterFade.Stop);
            return;
        }
        playing = false;
        if (this != null)
            Destroy(gameObject);
    }

    public bool IsPlaying()
    {
        return playing && !paused;
    }

    //--------------------------------------------------------------------------
    public void Pause()
    {
        Pause(0f);
    }

    // The flag of this form has no documented meaning; it pauses at once like Pause().
    public void Pause(bool flag)
    {
        Pause(0f);
    }

    public void Pause(float fadeOutTime)
    {
        if (paused)
            return;
        if (fadeOutTime > 0f && playing)
        {
            SetFade(0f, fadeOutTime, AfterFade.Pause);
            return;
        }
        paused = true;
        afterFade = AfterFade.None;
    }

    public void Unpause()
    {
        Unpause(0f);
    }

    public void Unpause(bool flag)
    {
        Unpause(0f);
    }

    public void Unpause(float fadeInTime)
    {
        bool wasPaused = paused || afterFade == AfterFade.Pause;
        paused = false;
        playing = true;
        if (fadeInTime > 0f && wasPaused)
        {
            fade = 0f;
            SetFade(1f, fadeInTime, AfterFade.None);
        }
        else
        {
            SetFade(1f, 0f, AfterFade.None);
        }
    }

    public bool IsPaused(bool returnTrueIfStillFadingOut = true)
    {
        if (paused)
            return true;
        return returnTrueIfStillFadingOut && afterFade == AfterFade.Pause;
    }

    //--------------------------------------------------------------------------
    public void FadeIn(float fadeInTime)
    {
        fade = 0f;
        SetFade(1f, fadeInTime, AfterFade.None);
    }

    public void FadeOut(float fadeOutTime)
    {
        SetFade(0f, fadeOutTime, stopAfterFadeOut ? AfterFade.Stop : AfterFade.None);
    }

    void SetFade(float target, float time, AfterFade after)
    {
        fadeTarget = target;
        afterFade = after;
        if (time <= 0f)
        {
            fade = target;
            fadeSpeed = 0f;
            FadeDone();
        }
        else
        {
            fadeSpeed = Mathf.Abs(target - fade) / time;
            if (fadeSpeed <= 0f)
                FadeDone();
        }
    }

    void FadeDone()
    {
        AfterFade after = afterFade;
        afterFade = AfterFade.None;
        if (after == AfterFade.Pause)
            paused = true;
        else if (after == AfterFade.Stop)
            Stop(0f);
    }

    /// <summary>
    /// Nothing is heard in this stub; only delay and fade advance, whereas AudioToolkit plays the
    /// clip through an AudioSource.
    /// </summary>
    void Update()
    {
        if (!playing || paused)
            return;

        float dt = Time.unscaledDeltaTime;
        if (delayLeft > 0f)
        {
            delayLeft -= dt;
            return;
        }

        if (fadeSpeed > 0f)
        {
            fade = Mathf.MoveTowards(fade, fadeTarget, fadeSpeed * dt);
            if (fade == fadeTarget)
            {
                fadeSpeed = 0f;
                FadeDone();
            }
        }
    }
}
