using BitStrap;
using System.Collections.Generic;
using UnityEngine;

public class LevelSoundManager : MonoBehaviour
{
    [BitStrap.ReadOnly]
    public bool isDay = true;

    public bool sameNightEffects = false;     // if night effects are the same as day effects (for scenes where the difference cannot be seen)

    public List<string> ambientsDay = new List<string>();
    public List<string> ambientsNight = new List<string>();
    public float ambientFadeTime = 30f;

    public List<AudioObject> ambientsDayAudioObject = new List<AudioObject>();
    public List<AudioObject> ambientsNightAudioObject = new List<AudioObject>();

    public string effectsDay = string.Empty;
    public string effectsNight = string.Empty;

    [BitStrap.ReadOnly]
    public float effectTimer = -1f;
    public Vector2 effectFrequency = new Vector2( 10f, 30f);

    public void Initialize()
    {
        // reset the timer of the effects
        effectTimer = UnityEngine.Random.Range(effectFrequency.x, effectFrequency.y);

        AudioObject obj;

        // go trough all the night sounds and pause them
        for (int j = 0; j < ambientsNight.Count; j++)
        {
            // play and immediately pause
            obj = AudioController.Play(ambientsNight[j]);

            // add to the list for the further starts and stops
            if (obj)
            {
                obj.Pause();
                ambientsNightAudioObject.Add(obj);
            }
        }

        // go trough all the day sounds and pause them if night exist
        for (int j = 0; j < ambientsDay.Count; j++)
        {
            // play and immediately pause
            obj = AudioController.Play(ambientsDay[j]);

            // add to the list for the further starts and stops
            if (obj)
            {
                // pause only if night audio exist 
                // otherwise we will always pause ambient because the day-night starts from day
                if (ambientsNightAudioObject.Count > 0)
                {
                    obj.Pause();
                }

                ambientsDayAudioObject.Add(obj);
            }
        }
    }

    private void Update()
    {
        // update sound effects timer
        if (effectTimer > 0)
        {
            effectTimer -= Time.deltaTime;

            if (effectTimer <= 0)
            {
                // reset the timer
                effectTimer = Random.Range(effectFrequency.x, effectFrequency.y);

                // play the random effect
                AudioController.Play(
                    (isDay || sameNightEffects) ? effectsDay : effectsNight,
                    Random.Range(0.2f, 1f),
                    0f,
                    0f
                    );
            }
        }
    }

    public void StartDay(bool startDay, bool instant)
    {
        isDay = startDay;

        // - no night sounds - go out!
        if (ambientsNightAudioObject.Count == 0)
            return;

        // - go trough all the ambient day sounds
        for (int i = 0; i < ambientsDayAudioObject.Count; i++)
        {
            // - if day - unpause 
            if (isDay)
                ambientsDayAudioObject[i].Unpause(instant ? 0f : ambientFadeTime);
            else
                ambientsDayAudioObject[i].Pause(instant ? 0f : ambientFadeTime);
        }

        // - go trough all the ambient night sounds
        for (int i = 0; i < ambientsNightAudioObject.Count; i++)
        {
            // - if night - unpause 
            if (!isDay)
                ambientsNightAudioObject[i].Unpause(instant ? 0f : ambientFadeTime);
            else
                ambientsNightAudioObject[i].Pause(instant ? 0f : ambientFadeTime);
        }
    }
}
