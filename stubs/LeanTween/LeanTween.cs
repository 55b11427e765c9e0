// Stand-in for the LeanTween library: tweens and delayed calls run for real on the frame clock by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    static LeanTweenRunner runner;

    // Made on first use and kept across scene loads; when it is gone (engine reset) a new, empty
    // one replaces it.
    static LeanTweenRunner Runner
    {
        get
        {
            if (runner == null)
            {
                var go = new GameObject("~LeanTween");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<LeanTweenRunner>();
            }
            return runner;
        }
    }

    static LTDescr Add(LTDescr tween)
    {
        Runner.tweens.Add(tween);
        return tween;
    }

    static LTDescr Add(LTDescr.Kind kind, GameObject target, Vector3 to, float time)
    {
        var tween = new LTDescr(kind, target, time);
        tween.to = to;
        return Add(tween);
    }

    //--------------------------------------------------------------------------
    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return delayedCall(null, delayTime, callback);
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        return Add(new LTDescr(LTDescr.Kind.DelayedCall, gameObject, delayTime)).setOnComplete(callback);
    }

    //--------------------------------------------------------------------------
    public static LTDescr value(float from, float to, float time)
    {
        return value(null, from, to, time);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return value(gameObject, new Vector3(from, 0f, 0f), new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr value(GameObject gameObject, Vector2 from, Vector2 to, float time)
    {
        return value(gameObject, new Vector3(from.x, from.y, 0f), new Vector3(to.x, to.y, 0f), time);
    }

    public static LTDescr value(GameObject gameObject, Vector3 from, Vector3 to, float time)
    {
        var tween = new LTDescr(LTDescr.Kind.Value, gameObject, time);
        tween.from = from;
        tween.to = to;
        tween.fromSet = true;
        return Add(tween);
    }

    //--------------------------------------------------------------------------
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Add(LTDescr.Kind.MoveLocal, gameObject, to, time);
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        return Add(LTDescr.Kind.MoveY, gameObject, new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr moveSpline(GameObject gameObject, Vector3[] path, float time)
    {
        var tween = new LTDescr(LTDescr.Kind.MoveSpline, gameObject, time);
        tween.path = path;
        tween.to = new Vector3(1f, 0f, 0f);
        return Add(tween);
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Add(LTDescr.Kind.RotateLocal, gameObject, to, time);
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        return Add(LTDescr.Kind.RotateZ, gameObject, new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        var tween = new LTDescr(LTDescr.Kind.RotateAroundLocal, gameObject, time);
        tween.axis = axis;
        tween.to = new Vector3(add, 0f, 0f);
        return Add(tween);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(LTDescr.Kind.Scale, gameObject, to, time);
    }

    //--------------------------------------------------------------------------
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        return Add(LTDescr.Kind.AlphaRenderer, gameObject, new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        return Add(LTDescr.Kind.AlphaUI, rectTrans.gameObject, new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr alphaText(RectTransform rectTransform, float to, float time)
    {
        return Add(LTDescr.Kind.AlphaText, rectTransform.gameObject, new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr textAlpha(RectTransform rectTransform, float to, float time)
    {
        return alphaText(rectTransform, to, time);
    }

    public static LTDescr color(RectTransform rectTransform, Color to, float time)
    {
        var tween = new LTDescr(LTDescr.Kind.ColorUI, rectTransform.gameObject, time);
        tween.toColor = to;
        return Add(tween);
    }

    //--------------------------------------------------------------------------
    public static void cancel(GameObject gameObject)
    {
        if (runner == null)
            return;
        foreach (LTDescr tween in runner.tweens)
        {
            if (tween.hasTarget && tween.target == gameObject)
                tween.removed = true;
        }
    }

    /// <summary>
    /// Ids in this stub are a plain running count from 1, unlike LeanTween, whose unique ids pack a
    /// slot index together with a counter.
    /// </summary>
    public static void cancel(int uniqueId)
    {
        if (runner == null)
            return;
        foreach (LTDescr tween in runner.tweens)
        {
            if (tween.id == uniqueId)
                tween.removed = true;
        }
    }

    public static void cancelAll()
    {
        if (runner == null)
            return;
        foreach (LTDescr tween in runner.tweens)
            tween.removed = true;
    }
}

internal class LeanTweenRunner : MonoBehaviour
{
    internal readonly List<LTDescr> tweens = new List<LTDescr>();

    // Callbacks may start or cancel tweens, so the frame works on a copy of the list.
    void Update()
    {
        if (tweens.Count == 0)
            return;

        LTDescr[] current = tweens.ToArray();
        foreach (LTDescr tween in current)
        {
            if (tween.removed)
                continue;
            try
            {
                tween.Step();
            }
            catch (Exception e)
            {
                Debug.LogError("LeanTween: " + e);
            }
        }
        tweens.RemoveAll(t => t.removed);
    }
}
