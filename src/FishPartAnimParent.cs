/*
 * Drives a timer that swings back and forth between 0 and a current duration at a speed scale. At
 * each end it reverses and picks a new duration, which gets a random jitter unless the fast
 * animation is on. SetFastAnim eases the speed and multiplier toward the fast values over 0.2
 * seconds. SetSwimAnim switches them at once, and Reset puts the timer at the midpoint of the
 * current swing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using BitStrap;

public class FishPartAnimParent : MonoBehaviour
{
    public float fastDuration;
    
    public float speed = 1f;
    public float speedFast = 2f;

    [ReadOnly]
    public float speedCurrent = 1f;
    [ReadOnly]
    public float currentMultiplier = 1f;

    public float duration = 0.3f;
    public float durationShakeFactor = 0.3f;
    public float fastMultiplier = 1.5f;
    public float swimSpeed = 0.9f;
    public float swimMultiplier = 0.5f;

    [ReadOnly]
    public bool isFastAnim;

    [ReadOnly]
    public float timer;

    [ReadOnly]
    public float currentDuration = 0.3f;

    [ReadOnly]
    public float direction = 1f;

    void Start()
    {
        currentDuration = duration;

        // These fixed values replace whatever the inspector held, so SetSwimAnim always switches
        // to speed 1.1 and multiplier 1.7.
        swimSpeed = 1.1f;
        swimMultiplier = 1.7f;
    }

    void Update()
    {
        // A zero duration would make the timer flip direction every frame, and a paused game
        // should freeze the swing.
        if (duration == 0f || currentDuration == 0f || Time.timeScale == 0f) return;

        timer += direction * Time.deltaTime * speedCurrent;

        if ( (timer > currentDuration && direction > 0f) || (timer < 0f && direction < 0f) )
        {
            var td = isFastAnim ? fastDuration : duration;
            if (!isFastAnim)
            {
                // With duration 0.3 and shake factor 0.3, the next swing lasts somewhere from 0.21
                // to 0.39 seconds.
                td += Random.Range(-td * durationShakeFactor, td * durationShakeFactor);
            }
            currentDuration = td;
            // Pulls back any overshoot past either end, so the reverse swing starts exactly at 0
            // or at the new duration.
            timer = Mathf.Clamp(timer, 0f, currentDuration);
            direction *= -1f;
        }
    }

    public void SetFastAnim(bool turnOn)
    {
        // Both values are interpolated from 1, not from speed, and turning it off tweens back from
        // 1 to 0; isFastAnim is not changed here.
        LeanTween.value(turnOn ? 0f : 1f, turnOn ? 1f : 0f, 0.2f).setOnUpdate(delegate (float val)
        {
            speedCurrent = Mathf.Lerp(1f, speedFast, val);
            currentMultiplier = Mathf.Lerp(1f, fastMultiplier, val);
        });
    }

    public void SetSwimAnim(bool swimAnim)
    {
        speedCurrent = swimAnim ? swimSpeed : speed;
        currentMultiplier = swimAnim ? swimMultiplier : 1f;
    }

    public void Reset()
    {
        timer = currentDuration * 0.5f;
    }
}
