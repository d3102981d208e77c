// Stand-in for the LeanTween plug-in: value, move and moveLocal tweens advanced by the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tween runner: a hidden DontDestroyOnLoad GameObject carries one LeanTween component whose
/// Update advances every tween by Time.deltaTime. It is made again when a tween starts after it
/// was destroyed; destroying it drops the tweens it was running.
/// </summary>
public class LeanTween : MonoBehaviour
{
    static List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween runner;
    static int lastId;

    public static LTDescr value(float from, float to, float time)
    {
        return value(null, from, to, time);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(new LTDescr(gameObject, from, to, time));
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr d = Add(new LTDescr(gameObject, 0, 1, time));
        d.moveTo = to;
        d.moveKind = LTDescr.MoveWorld;
        return d;
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr d = Add(new LTDescr(gameObject, 0, 1, time));
        d.moveTo = to;
        d.moveKind = LTDescr.MoveLocal;
        return d;
    }

    /// <summary>Stops the tween with this id without completing it; unknown ids do nothing.</summary>
    public static void cancel(int uniqueId)
    {
        tweens.RemoveAll(d => d.uniqueId == uniqueId);
    }

    /// <summary>Stops every tween on this object without completing them.</summary>
    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(d => ReferenceEquals(d.gameObject, gameObject));
    }

    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Exists(d => ReferenceEquals(d.gameObject, gameObject));
    }

    static LTDescr Add(LTDescr d)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        d.uniqueId = ++lastId;
        tweens.Add(d);
        return d;
    }

    void Update()
    {
        // Tweens started or cancelled by a callback take effect from this list's next pass.
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!tweens.Contains(d))
            {
                continue;
            }
            if (d.hasTarget && d.gameObject == null)
            {
                tweens.Remove(d);
                continue;
            }
            if (d.Step(Time.deltaTime))
            {
                tweens.Remove(d);
                if (d.onComplete != null)
                {
                    d.onComplete();
                }
            }
        }
    }

    void OnDestroy()
    {
        if (ReferenceEquals(runner, this))
        {
            tweens.Clear();
            runner = null;
        }
    }
}

/// <summary>One tween: its value, ease, loop, delay and callbacks, set in a chain.</summary>
public class LTDescr
{
    internal const int MoveWorld = 1, MoveLocal = 2;

    public int uniqueId { get; internal set; }

    internal GameObject gameObject;
    internal bool hasTarget;
    internal int moveKind;
    internal Vector3 moveFrom, moveTo;
    internal Action onComplete;
    Action<float> onUpdate;
    float from, to, time, delay, passed;
    bool started, easeOutExpo, pingPong, backwards;

    internal LTDescr(GameObject gameObject, float from, float to, float time)
    {
        this.gameObject = gameObject;
        hasTarget = !ReferenceEquals(gameObject, null);
        this.from = from;
        this.to = to;
        this.time = time;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setEaseOutExpo()
    {
        easeOutExpo = true;
        return this;
    }

    /// <summary>Runs from-to, then to-from, and so on until cancelled; never completes.</summary>
    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    /// <summary>Advances by dt and applies the value; true when the tween has finished.</summary>
    internal bool Step(float dt)
    {
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0)
            {
                return false;
            }
            dt = -delay;
            delay = 0;
        }
        if (!started)
        {
            started = true;
            if (moveKind == MoveWorld)
            {
                moveFrom = gameObject.transform.position;
            }
            else if (moveKind == MoveLocal)
            {
                moveFrom = gameObject.transform.localPosition;
            }
        }
        passed += dt;
        float ratio = time > 0 ? Math.Min(passed / time, 1f) : 1f;
        bool legDone = ratio >= 1f;
        float eased = Ease(backwards ? 1f - ratio : ratio);
        Apply(eased);
        if (!legDone)
        {
            return false;
        }
        if (!pingPong)
        {
            return true;
        }
        passed = 0;
        backwards = !backwards;
        return false;
    }

    float Ease(float ratio)
    {
        if (!easeOutExpo || ratio >= 1f)
        {
            return ratio;
        }
        return 1f - (float)Math.Pow(2, -10 * ratio);
    }

    void Apply(float eased)
    {
        if (moveKind == MoveWorld)
        {
            gameObject.transform.position = Vector3.Lerp(moveFrom, moveTo, eased);
        }
        else if (moveKind == MoveLocal)
        {
            gameObject.transform.localPosition = Vector3.Lerp(moveFrom, moveTo, eased);
        }
        if (onUpdate != null)
        {
            onUpdate(from + (to - from) * eased);
        }
    }
}
