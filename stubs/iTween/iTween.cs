// Stand-in for iTween: each call adds an iTween component to the target that tweens it on the frame clock and sends "oncomplete" by name at the end of every leg.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad,
        easeInCubic, easeOutCubic, easeInOutCubic,
        easeInSine, easeOutSine, easeInOutSine,
        easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic,
        linear
    }

    public enum LoopType { none, loop, pingPong }

    enum Method { MoveTo, MoveBy, RotateBy, ScaleBy, FadeTo }

    public bool isRunning;

    Method method;
    Hashtable args;
    float time = 1f;
    float delay;
    float speed;
    bool isLocal;
    /// <summary>
    /// The default ease here is easeOutQuad; iTween's own default is easeOutExpo.
    /// </summary>
    LeanTweenType ease = LeanTweenType.easeOutQuad;
    LoopType loopType = LoopType.none;
    bool started;
    bool stopped;
    float passed;
    float direction = 1f;
    float lastEased;
    Vector3 startValue, endValue;
    bool[] axes = new bool[3];

    //--------------------------------------------------------------------------
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween: Hash needs an even number of arguments.");
            return null;
        }
        for (int i = 0; i < args.Length - 1; i += 2)
            table.Add(args[i], args[i + 1]);
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Method.MoveTo); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Method.MoveBy); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Method.RotateBy); }
    public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, args, Method.ScaleBy); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Method.FadeTo); }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.stopped = true;
            tween.isRunning = false;
            Destroy(tween);
        }
    }

    public static void Pause(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            tween.isRunning = false;
    }

    public static void Resume(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (!tween.stopped)
                tween.isRunning = true;
        }
    }

    static void Launch(GameObject target, Hashtable args, Method method)
    {
        if (target == null || args == null)
            return;

        // Argument names are not case sensitive ("easeType" and "easetype" are the same).
        var lower = new Hashtable();
        foreach (DictionaryEntry e in args)
            lower[e.Key.ToString().ToLowerInvariant()] = e.Value;

        iTween tween = target.AddComponent<iTween>();
        tween.method = method;
        tween.args = lower;
        tween.time = lower.ContainsKey("time") ? Convert.ToSingle(lower["time"]) : 1f;
        tween.speed = lower.ContainsKey("speed") ? Convert.ToSingle(lower["speed"]) : 0f;
        tween.delay = lower.ContainsKey("delay") ? Convert.ToSingle(lower["delay"]) : 0f;
        tween.isLocal = lower.ContainsKey("islocal") && Convert.ToBoolean(lower["islocal"]);
        if (lower.ContainsKey("easetype"))
        {
            // Real iTween has more ease names, such as spring and the Expo and Bounce kinds; a
            // name missing from this enum makes Enum.Parse throw.
            EaseType easeType = lower["easetype"] is EaseType ? (EaseType)lower["easetype"] : (EaseType)Enum.Parse(typeof(EaseType), lower["easetype"].ToString(), true);
            tween.ease = (LeanTweenType)Enum.Parse(typeof(LeanTweenType), easeType.ToString());
        }
        if (lower.ContainsKey("looptype"))
            tween.loopType = lower["looptype"] is LoopType ? (LoopType)lower["looptype"] : (LoopType)Enum.Parse(typeof(LoopType), lower["looptype"].ToString(), true);
        tween.isRunning = true;
    }

    //--------------------------------------------------------------------------
    float Arg(string name, float fallback)
    {
        return args.ContainsKey(name) ? Convert.ToSingle(args[name]) : fallback;
    }

    // Start and end values are taken when the delay has run out.
    void Begin()
    {
        string[] names = { "x", "y", "z" };
        for (int i = 0; i < 3; i++)
            axes[i] = args.ContainsKey(names[i]);

        switch (method)
        {
            case Method.MoveTo:
            {
                startValue = isLocal ? transform.localPosition : transform.position;
                endValue = startValue;
                if (args.ContainsKey("position") && args["position"] is Vector3)
                {
                    endValue = (Vector3)args["position"];
                    axes[0] = axes[1] = axes[2] = true;
                }
                endValue = new Vector3(Arg("x", endValue.x), Arg("y", endValue.y), Arg("z", endValue.z));
                if (speed > 0f)
                    time = Vector3.Distance(startValue, endValue) / speed;
                break;
            }
            case Method.MoveBy:
            case Method.RotateBy:
            {
                Vector3 amount = args.ContainsKey("amount") && args["amount"] is Vector3 ? (Vector3)args["amount"] : Vector3.zero;
                endValue = new Vector3(Arg("x", amount.x), Arg("y", amount.y), Arg("z", amount.z));
                if (method == Method.RotateBy)
                    endValue *= 360f;
                startValue = Vector3.zero;
                if (speed > 0f)
                    time = endValue.magnitude / speed;
                break;
            }
            case Method.ScaleBy:
            {
                Vector3 amount = args.ContainsKey("amount") && args["amount"] is Vector3 ? (Vector3)args["amount"] : Vector3.one;
                endValue = new Vector3(Arg("x", amount.x), Arg("y", amount.y), Arg("z", amount.z));
                startValue = Vector3.one;
                break;
            }
            case Method.FadeTo:
            {
                Renderer r = GetComponentInChildren<Renderer>();
                startValue = new Vector3(r != null ? r.material.color.a : 1f, 0f, 0f);
                endValue = new Vector3(Arg("alpha", Arg("amount", 0f)), 0f, 0f);
                break;
            }
        }
        lastEased = 0f;
    }

    void Update()
    {
        if (!isRunning || stopped)
            return;

        float dt = Time.deltaTime;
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
        }

        passed += dt * direction;
        bool atEnd = direction > 0f ? passed >= time : passed <= 0f;
        passed = Mathf.Clamp(passed, 0f, Mathf.Max(time, 0f));
        float t = time > 0f ? passed / time : (direction > 0f ? 1f : 0f);
        Apply(LTEase.Apply(ease, t));

        if (!atEnd)
            return;

        if (loopType == LoopType.none)
        {
            stopped = true;
            isRunning = false;
            Complete();
            Destroy(this);
            return;
        }

        if (loopType == LoopType.loop)
        {
            passed = 0f;
            Apply(0f);
        }
        else
        {
            direction = -direction;
        }
        Complete();
    }

    void Apply(float e)
    {
        switch (method)
        {
            case Method.MoveTo:
            {
                Vector3 current = isLocal ? transform.localPosition : transform.position;
                Vector3 lerped = startValue + (endValue - startValue) * e;
                current = new Vector3(axes[0] ? lerped.x : current.x, axes[1] ? lerped.y : current.y, axes[2] ? lerped.z : current.z);
                if (isLocal)
                    transform.localPosition = current;
                else
                    transform.position = current;
                break;
            }
            // The By methods add only the change since the last frame, so several of them on one
            // object add up.
            case Method.MoveBy:
                // A "space" argument is ignored: the move is always along the object's own axes,
                // which is iTween's default.
                transform.position += transform.rotation * (endValue * (e - lastEased));
                break;
            case Method.RotateBy:
                transform.Rotate(endValue * (e - lastEased), Space.Self);
                break;
            case Method.ScaleBy:
            {
                Vector3 scale = transform.localScale;
                transform.localScale = new Vector3(Rescale(scale.x, endValue.x, e), Rescale(scale.y, endValue.y, e), Rescale(scale.z, endValue.z, e));
                break;
            }
            case Method.FadeTo:
                // An "includechildren" argument is ignored: children are always faded, which is
                // iTween's default.
                foreach (Renderer r in GetComponentsInChildren<Renderer>())
                {
                    Color c = r.material.color;
                    c.a = startValue.x + (endValue.x - startValue.x) * e;
                    r.material.color = c;
                }
                break;
        }
        lastEased = e;
    }

    float Rescale(float current, float factor, float e)
    {
        float before = 1f + (factor - 1f) * lastEased;
        float now = 1f + (factor - 1f) * e;
        return before != 0f ? current / before * now : current;
    }

    /// <summary>
    /// Only oncomplete is sent; iTween's onstart and onupdate arguments do nothing in this stub.
    /// </summary>
    void Complete()
    {
        if (!args.ContainsKey("oncomplete"))
            return;
        GameObject receiver = args.ContainsKey("oncompletetarget") && args["oncompletetarget"] is GameObject ? (GameObject)args["oncompletetarget"] : gameObject;
        if (args.ContainsKey("oncompleteparams"))
            receiver.SendMessage(args["oncomplete"].ToString(), args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        else
            receiver.SendMessage(args["oncomplete"].ToString(), SendMessageOptions.DontRequireReceiver);
    }
}
