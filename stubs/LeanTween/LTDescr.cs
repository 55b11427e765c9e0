// Stand-in for LeanTween's LTDescr: one tween's settings and state (time, delay, loops, direction, ease, callbacks), advanced each frame by the LeanTween runner.
using System;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    internal enum Kind { Value, DelayedCall, MoveLocal, MoveY, RotateLocal, RotateZ, RotateAroundLocal, Scale, AlphaRenderer, AlphaUI, AlphaText, ColorUI, MoveSpline }
    internal enum Loop { Once, Clamp, PingPong }

    static int nextId = 1;

    public float time;
    public float delay;
    public float passed;
    public float direction = 1f;
    public bool useEstimatedTime;
    public LeanTweenType tweenType = LeanTweenType.linear;
    public int loopCount;
    public bool onCompleteOnRepeat;
    public bool onCompleteOnStart;
    public bool destroyOnComplete = true;
    public bool orientToPath;

    public int id { get; private set; }

    internal Kind kind;
    internal Loop loopType = Loop.Once;
    internal GameObject target;
    internal bool hasTarget;
    internal Vector3 from, to, axis;
    internal Color fromColor, toColor;
    internal Vector3[] path;
    internal bool fromSet, started, removed;

    float directionLast = 1f;
    Quaternion startRotation;
    Action onComplete;
    Action<float> onUpdateFloat;
    Action<Vector2> onUpdateVector2;
    Action<Vector3> onUpdateVector3;

    internal LTDescr(Kind kind, GameObject target, float time)
    {
        id = nextId++;
        this.kind = kind;
        this.target = target;
        hasTarget = !ReferenceEquals(target, null);
        this.time = time;
    }

    //--------------------------------------------------------------------------
    public LTDescr setTime(float time) { this.time = time; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setFrom(float from) { this.from = new Vector3(from, 0f, 0f); fromSet = true; return this; }
    public LTDescr setEase(LeanTweenType easeType) { tweenType = easeType; return this; }
    public LTDescr setEaseInOutQuad() { tweenType = LeanTweenType.easeInOutQuad; return this; }
    public LTDescr setEaseInOutElastic() { tweenType = LeanTweenType.easeInOutElastic; return this; }
    public LTDescr setIgnoreTimeScale(bool ignore) { useEstimatedTime = ignore; return this; }
    /// <summary>
    /// This stub stores the flag but never destroys anything, so the tween's GameObject is kept
    /// after completion, unlike LeanTween, which destroys it when the flag is set.
    /// </summary>
    public LTDescr setDestroyOnComplete(bool destroy) { destroyOnComplete = destroy; return this; }
    public LTDescr setOrientToPath(bool orient) { orientToPath = orient; return this; }
    public LTDescr setDirection(float direction) { this.direction = direction; return this; }

    // Loops run forever unless a count is set; setRepeat on a one-shot tween makes it restart.
    public LTDescr setLoopPingPong() { loopType = Loop.PingPong; if (loopCount == 0) loopCount = -1; return this; }
    public LTDescr setLoopClamp() { loopType = Loop.Clamp; if (loopCount == 0) loopCount = -1; return this; }
    public LTDescr setRepeat(int repeat) { loopCount = repeat; if (loopType == Loop.Once) loopType = Loop.Clamp; return this; }

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnCompleteOnRepeat(bool isOn) { onCompleteOnRepeat = isOn; return this; }
    public LTDescr setOnCompleteOnStart(bool isOn) { onCompleteOnStart = isOn; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { onUpdateFloat = onUpdate; return this; }
    public LTDescr setOnUpdate(Action<Vector2> onUpdate) { onUpdateVector2 = onUpdate; return this; }
    public LTDescr setOnUpdate(Action<Vector3> onUpdate) { onUpdateVector3 = onUpdate; return this; }

    // A paused tween has direction 0; resume brings back the direction it had.
    public LTDescr pause()
    {
        if (direction != 0f)
        {
            directionLast = direction;
            direction = 0f;
        }
        return this;
    }

    public LTDescr resume()
    {
        if (direction == 0f)
            direction = directionLast;
        return this;
    }

    //--------------------------------------------------------------------------
    internal void Step()
    {
        if (hasTarget && target == null)
        {
            removed = true;
            return;
        }
        if (direction == 0f)
            return;

        float dt = useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f)
                return;
            dt = -delay;
            delay = 0f;
        }

        if (!started)
        {
            started = true;
            Begin();
            if (onCompleteOnStart)
                CallComplete();
            if (removed || direction == 0f)
                return;
        }

        passed += dt * direction;
        bool atEnd = direction > 0f ? passed >= time : passed <= 0f;
        passed = Mathf.Clamp(passed, 0f, Mathf.Max(time, 0f));
        Apply(LTEase.Apply(tweenType, time > 0f ? passed / time : (direction > 0f ? 1f : 0f)));

        if (!atEnd)
            return;

        if (loopType == Loop.Once || (loopCount > 0 && --loopCount == 0))
        {
            removed = true;
            CallComplete();
            return;
        }

        if (loopType == Loop.Clamp)
            passed = direction > 0f ? 0f : time;
        else
            direction = -direction;

        if (onCompleteOnRepeat)
            CallComplete();
    }

    void CallComplete()
    {
        if (onComplete != null)
            onComplete();
    }

    // Start values are taken when the delay has run out, as the target is then.
    void Begin()
    {
        if (fromSet || !hasTarget)
            return;

        Transform trans = target.transform;
        switch (kind)
        {
            case Kind.MoveLocal: from = trans.localPosition; break;
            case Kind.MoveY: from = new Vector3(trans.position.y, 0f, 0f); break;
            case Kind.RotateLocal: from = trans.localEulerAngles; break;
            case Kind.RotateZ: from = new Vector3(trans.localEulerAngles.z, 0f, 0f); break;
            case Kind.RotateAroundLocal: startRotation = trans.localRotation; from = Vector3.zero; break;
            case Kind.Scale: from = trans.localScale; break;
            case Kind.AlphaRenderer:
            {
                Renderer r = target.GetComponentInChildren<Renderer>();
                from = new Vector3(r != null ? r.material.color.a : 1f, 0f, 0f);
                break;
            }
            case Kind.AlphaUI: from = new Vector3(GetUIColor(false).a, 0f, 0f); break;
            case Kind.AlphaText: from = new Vector3(GetUIColor(true).a, 0f, 0f); break;
            case Kind.ColorUI: fromColor = GetUIColor(false); break;
        }
        // A rotation turns the short way round: each target angle is taken within half a turn
        // of its start.
        if (kind == Kind.RotateLocal || kind == Kind.RotateZ)
            to = new Vector3(ClosestAngle(from.x, to.x), ClosestAngle(from.y, to.y), ClosestAngle(from.z, to.z));
    }

    static float ClosestAngle(float from, float to)
    {
        return to + 360f * Mathf.Round((from - to) / 360f);
    }

    void Apply(float e)
    {
        Vector3 v = new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
        Color c = new Color(fromColor.r + (toColor.r - fromColor.r) * e, fromColor.g + (toColor.g - fromColor.g) * e, fromColor.b + (toColor.b - fromColor.b) * e, fromColor.a + (toColor.a - fromColor.a) * e);

        if (hasTarget)
        {
            Transform trans = target.transform;
            switch (kind)
            {
                case Kind.MoveLocal: trans.localPosition = v; break;
                case Kind.MoveY: { Vector3 p = trans.position; p.y = v.x; trans.position = p; break; }
                case Kind.RotateLocal: trans.localEulerAngles = v; break;
                case Kind.RotateZ: { Vector3 a = trans.localEulerAngles; a.z = v.x; trans.localEulerAngles = a; break; }
                case Kind.RotateAroundLocal: trans.localRotation = startRotation * Quaternion.AngleAxis(v.x, axis); break;
                case Kind.Scale: trans.localScale = v; break;
                case Kind.AlphaRenderer:
                    foreach (Renderer r in target.GetComponentsInChildren<Renderer>())
                    {
                        Color m = r.material.color;
                        m.a = v.x;
                        r.material.color = m;
                    }
                    break;
                case Kind.AlphaUI: { Color g = GetUIColor(false); g.a = v.x; SetUIColor(g, false); break; }
                case Kind.AlphaText: { Color g = GetUIColor(true); g.a = v.x; SetUIColor(g, true); break; }
                case Kind.ColorUI: SetUIColor(c, false); break;
                case Kind.MoveSpline: MoveOnPath(trans, e); break;
            }
        }

        if (onUpdateFloat != null) onUpdateFloat(v.x);
        if (onUpdateVector2 != null) onUpdateVector2(new Vector2(v.x, v.y));
        if (onUpdateVector3 != null) onUpdateVector3(kind == Kind.MoveSpline && hasTarget ? target.transform.position : v);
    }

    //--------------------------------------------------------------------------
    Color GetUIColor(bool textOnly)
    {
        Graphic graphic = textOnly ? target.GetComponent<Text>() : target.GetComponent<Graphic>();
        return graphic != null ? graphic.color : Color.white;
    }

    void SetUIColor(Color color, bool textOnly)
    {
        Graphic graphic = textOnly ? target.GetComponent<Text>() : target.GetComponent<Graphic>();
        if (graphic != null)
            graphic.color = color;
    }

    // The path's first and last points only shape the ends (Catmull-Rom control points); the object
    // runs from path[1] to path[Length - 2].
    void MoveOnPath(Transform trans, float e)
    {
        if (path == null || path.Length == 0)
            return;
        Vector3 pos = PathPoint(e);
        trans.position = pos;
        if (orientToPath && path.Length > 1)
        {
            Vector3 ahead = e < 0.999f ? PathPoint(e + 0.001f) : pos + (pos - PathPoint(e - 0.001f));
            if (ahead != pos)
                trans.LookAt(ahead);
        }
    }

    Vector3 PathPoint(float e)
    {
        int n = path.Length;
        if (n < 4)
            return n == 1 ? path[0] : Vector3.Lerp(path[0], path[n - 1], e);

        int segments = n - 3;
        float f = Mathf.Clamp01(e) * segments;
        int i = Mathf.Min((int)f, segments - 1);
        float u = f - i;
        Vector3 p0 = path[i], p1 = path[i + 1], p2 = path[i + 2], p3 = path[i + 3];
        float u2 = u * u, u3 = u2 * u;
        return 0.5f * ((2f * p1) + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
    }
}
