/*
 * Fades a CanvasGroup over _duration seconds with a coroutine and calls an optional callback when
 * done. FadeOut raises alpha from 0 to 1 and leaves the object active. FadeIn lowers alpha from 1
 * to 0 and then deactivates the object. Starting either one stops the running fade and replaces
 * its callback, so only the latest caller is notified.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class UIFader : MonoBehaviour
{
    [SerializeField]
    private float _duration = 0.5f;

    [SerializeField]
    private CanvasGroup _canvasGroup;

    private float _timer;
    private Coroutine _coroutine;
    private Action _onComplete;

    public void FadeOut(Action onComplete = null)
    {
        if (_coroutine != null)
            StopCoroutine(_coroutine);

        _onComplete = onComplete;
        _timer = 0;
        _canvasGroup.alpha = 0;

        gameObject.SetActive(true);

        _coroutine = StartCoroutine(FadeOutCoroutine());
    }

    public void FadeIn(Action onComplete = null)
    {
        if (_coroutine != null)
            StopCoroutine(_coroutine);

        _onComplete = onComplete;
        _timer = 0;
        _canvasGroup.alpha = 1;

        gameObject.SetActive(true);

        _coroutine = StartCoroutine(FadeInCoroutine());
    }

    private IEnumerator FadeOutCoroutine()
    {
        float normalizedTimer = 0;
        // normalizedTimer is computed before the time step, so the loop ends on the frame after
        // the one that sets alpha from a value of 1 or more. With _duration 0.5 and 0.1 s frames,
        // alpha goes about 0, 0.2, 0.4, 0.6, 0.8, 1.
        while (normalizedTimer < 1)
        {
            normalizedTimer = _timer / _duration;
            _canvasGroup.alpha = normalizedTimer;

            _timer += Time.deltaTime;

            yield return null;
        }

        if (_onComplete != null)
            _onComplete();

        _onComplete = null;
    }

    private IEnumerator FadeInCoroutine()
    {
        float normalizedTimer = 0;
        while (normalizedTimer < 1)
        {
            normalizedTimer = _timer / _duration;
            _canvasGroup.alpha = 1 - normalizedTimer;

            _timer += Time.deltaTime;

            yield return null;
        }

        // Deactivating here hides the fader once it has become fully transparent.
        gameObject.SetActive(false);

        if (_onComplete != null)
            _onComplete();

        _onComplete = null;
    }
}
