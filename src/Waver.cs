/*
 * Animates the first GameObject in its list with iTween, using rotation, scale, position or alpha
 * depending on which flags are set, at an amplitude randomly reduced by up to the Randomize
 * fraction. Awake defaults the list to its own object, doubles repeat when bounce is set, and
 * starts if active. Each tween calls CallbackOnComplete, which either stops once repeat
 * completions are counted or, with no repeat limit, flips the amplitude's sign every second
 * completion and restarts.
 */
using System.Collections.Generic;
using UnityEngine;

public class Waver : MonoBehaviour {

    public float Amplitude;
	public float Duration;
	public int repeat;
	/// <summary>
	/// Counts tween completions; StopWaver sets it back to 0, so each restart counts from zero.
	/// </summary>
	private int currentRepetition;

    /// <summary>
    /// Only the first entry is ever animated, stopped or paused.
    /// </summary>
    public List<GameObject> gameObjects = new List<GameObject>();

	public bool bounce = true;
	public bool bothDirections;
	public bool RotationX;
    public bool RotationY;
    public bool RotationZ;
	public bool PosX;
    public bool PosY;
    public bool ScaleX;
    public bool ScaleY;
    public bool Alpha;

	public iTween.LoopType loopType = iTween.LoopType.pingPong;
	public iTween.EaseType easeType = iTween.EaseType.easeInOutQuad;

    public float Randomize;

    public float PhaseShift;
    public float Delay;
    public bool isActive = true;

    void Awake()
    {
        if (gameObjects.Count == 0)
        {
            gameObjects.Add(this.gameObject);
        }

        if (bounce)
        {
            // Runs once in Awake, so repeat 3 becomes 6 completions before StopWaver.
            repeat *= 2;
        }

        if (isActive)
        {
            StartWaver();
        }
    }

    private void Update()
    {
        if (!isActive)
        {
            return;
        }
    }

    public void StartWaver()
    {
        GameObject currentGameObject = gameObjects[0];
        float amplitude = Amplitude;
        // The amplitude is picked between Amplitude × (1 − Randomize) and Amplitude: Amplitude 10
        // with Randomize 0.2 gives 8 to 10; Randomize 0 gives exactly Amplitude.
        float amplmin = Amplitude - Amplitude * Randomize;
        amplitude = UnityEngine.Random.Range(amplmin, Amplitude);

        if (RotationX)
        {
            // RotateBy treats its values as fractions of a full turn, so dividing by 360 lets
            // Amplitude be set in degrees.
            iTween.RotateBy(currentGameObject, iTween.Hash("name", "Rotation", "x", amplitude/360, "time", Duration, "easeType", easeType, "loopType", loopType, "delay", Delay, "oncomplete", "CallbackOnComplete"));           
        }
        if (RotationY)
        {
            iTween.RotateBy(currentGameObject, iTween.Hash("name", "Rotation", "y", amplitude/360, "time", Duration, "easeType", easeType, "loopType", loopType, "delay", Delay, "oncomplete", "CallbackOnComplete"));
        }
        if (RotationZ)
        {
            iTween.RotateBy(currentGameObject, iTween.Hash("name", "Rotation", "z", amplitude/360, "time", Duration, "easeType", easeType, "loopType", loopType, "delay", Delay, "oncomplete", "CallbackOnComplete"));
        }
        if (ScaleX)
        {
            iTween.ScaleBy(currentGameObject, iTween.Hash("name", "ScaleX", "x", amplitude, "time", Duration, "easeType", easeType, "loopType", loopType, "delay", Delay, "oncomplete", "CallbackOnComplete"));
        }
        if (ScaleY)
        {
            iTween.ScaleBy(currentGameObject, iTween.Hash("name", "ScaleY", "y", amplitude, "time", Duration, "easeType", easeType, "loopType", loopType, "delay", Delay, "oncomplete", "CallbackOnComplete"));
        }
        if (PosX)
        {
            iTween.MoveBy(currentGameObject, iTween.Hash("name", "PosX", "x", amplitude, "time", Duration, "easeType", easeType, "loopType", loopType, "delay", Delay, "oncomplete", "CallbackOnComplete"));
        }
        if (PosY)
        {
            iTween.MoveBy(currentGameObject, iTween.Hash("name", "PosY", "y", amplitude, "time", Duration, "easeType", easeType, "loopType", loopType, "delay", Delay, "oncomplete", "CallbackOnComplete"));
        }
        if (Alpha)
        {
            // Unlike the other tweens, which add to the current value, FadeTo uses the amplitude
            // as the target alpha.
            iTween.FadeTo(currentGameObject, iTween.Hash("name", "Alpha", "alpha", amplitude, "time", Duration, "easeType", easeType, "loopType", loopType, "delay", Delay, "oncomplete", "CallbackOnComplete"));
        }
    }

    public void StopWaver()
    {
        GameObject currentGameObject = gameObjects[0];
        // Stops every iTween on that object, not only the ones this component started.
        iTween.Stop(currentGameObject);
        currentRepetition = 0;
    }

    public void RestartWaver()
    {
    }

    public void PauseWaver(bool pause)
    {
        GameObject currentGameObject = gameObjects[0];

        if (pause)
        {
            iTween.Pause(currentGameObject);
        }
        else
        {
            iTween.Resume(currentGameObject);
        }
    }

    public void CallbackOnComplete()
    {
        // With a repeat limit, the component stops once the count reaches it.
        if (repeat > 0)
        {
            currentRepetition++;
            if (currentRepetition >= repeat)
            {
                StopWaver();
            }
        }
        else
        {
            currentRepetition++;
            if (bothDirections)
            {
                // With no limit, every second completion negates Amplitude and restarts, which
                // also draws a new random amplitude and resets the count.
                if (currentRepetition % 2 == 0)
                {
                    Amplitude = Amplitude * -1;
                    StopWaver();
                    StartWaver();
                }
            }
            if (Randomize > 0)
            {
                if (currentRepetition % 2 == 0)
                {
                    Amplitude = Amplitude * -1;
                    StopWaver();
                    StartWaver();
                }
            }
        }
    }
}
