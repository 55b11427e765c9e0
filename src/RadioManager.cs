using System.Collections.Generic;
using UnityEngine;

// The radio of the menu (RADIO panel). The stations play through the AudioController, one audio
// item per station; whether the radio is on and which station is chosen are saved with the sound
// settings.
public class RadioManager : MonoBehaviour
{
    [System.Serializable]
    public class RadioStation
    {
        public string Name;
        public string audioId;
    }

    // What is tuned in.
    public class RadioPlayer
    {
        public RadioStation Station;
    }

    #region Variables

    private static RadioManager instance = null;

    public static RadioManager Instance
    {
        get { return instance; }
    }

    public List<RadioStation> stations = new List<RadioStation>();

    [HideInInspector]
    public RadioPlayer radioPlayer = new RadioPlayer();
    [HideInInspector]
    public bool isSetToPlay = false;
    [HideInInspector]
    public bool isPlaying = false;

    private AudioObject audioObject = null;

    #endregion

    //-------------------------------------------------------
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            if (transform.parent == null)
            {
                DontDestroyOnLoad(gameObject);
            }
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    //-------------------------------------------------------
    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    //-------------------------------------------------------
    // The radio replaces the menu music, which is paused while it plays.
    public void Play(bool pauseMusic)
    {
        if (radioPlayer.Station == null && stations.Count > 0)
        {
            radioPlayer.Station = stations[0];
        }
        if (radioPlayer.Station == null)
        {
            return;
        }

        if (audioObject)
        {
            audioObject.Stop();
            audioObject = null;
        }

        if (pauseMusic)
        {
            AudioController.PauseMusic(1f);
        }

        if (!string.IsNullOrEmpty(radioPlayer.Station.audioId))
        {
            audioObject = AudioController.Play(radioPlayer.Station.audioId);
        }
        isPlaying = true;
    }

    //-------------------------------------------------------
    public void Stop()
    {
        if (audioObject)
        {
            audioObject.Stop();
            audioObject = null;
        }
        isPlaying = false;
    }

    //-------------------------------------------------------
    // An unknown or empty name leaves no station chosen; a playing radio switches over.
    public void SetStation(string stationName)
    {
        radioPlayer.Station = null;
        for (int i = 0; i < stations.Count; i++)
        {
            if (stations[i].Name == stationName)
            {
                radioPlayer.Station = stations[i];
                break;
            }
        }

        if (isPlaying)
        {
            Play(false);
        }
    }

    //-------------------------------------------------------
    // For the RADIO panel's on/off button; the menu music comes back when the radio goes off.
    public void TurnOn(bool on)
    {
        isSetToPlay = on;
        if (on)
        {
            Play(true);
        }
        else
        {
            Stop();
            AudioController.UnpauseMusic(1f);
        }
    }
}
