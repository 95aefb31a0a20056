// Stand-in for NGUI (a UI library for Unity): tweens and event delegates. A small working replacement written from
// the game's calls: a tween moves its value from `from` to `to` over its duration, then runs its onFinished list.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    public bool oneShot;
    private Callback _callback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        _callback = call;
    }

    public void Execute()
    {
        if (_callback == null)
            _callback = (Callback)Delegate.CreateDelegate(typeof(Callback), target, methodName);
        _callback();
    }

    // Runs a copy of the list, so that a delegate may add another; the oneShot ones leave the list.
    public static void Execute(List<EventDelegate> list)
    {
        foreach (var del in list.ToArray())
        {
            if (del.oneShot)
                list.Remove(del);
            del.Execute();
        }
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private float _factor;
    private int _direction = 1;

    public float tweenFactor
    {
        get { return _factor; }
        set
        {
            _factor = Math.Max(0, Math.Min(1, value));
            Sample(_factor);
        }
    }

    protected abstract void Sample(float factor);

    public void PlayForward()
    {
        _direction = 1;
        enabled = true;
    }

    public void PlayReverse()
    {
        _direction = -1;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        tweenFactor = _direction > 0 ? 0 : 1;
    }

    public void AddOnFinished(EventDelegate del)
    {
        onFinished.Add(del);
    }

    public void AddOnFinished(EventDelegate.Callback callback)
    {
        onFinished.Add(new EventDelegate(callback));
    }

    public void Update()
    {
        // Time always comes from RealTime.deltaTime, so ignoreTimeScale changes nothing here, and
        // every tween runs once and stops; in NGUI that flag chooses real or scaled time, and a
        // tween may also loop or ping-pong.
        tweenFactor += _direction * RealTime.deltaTime / duration;
        if (_direction > 0 ? _factor < 1 : _factor > 0)
            return;

        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
    {
        var tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween._factor = 0;
        tween.PlayForward();
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        var tween = Begin<TweenPosition>(go, duration);
        tween.from = go.transform.localPosition;
        tween.to = pos;
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1;
    public float to = 1;

    protected override void Sample(float factor)
    {
        GetComponent<UIWidget>().alpha = from + (to - from) * factor;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localRotation = Quaternion.Euler(from + (to - from) * factor);
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        var tween = Begin<TweenRotation>(go, duration);
        tween.from = go.transform.localRotation.eulerAngles;
        tween.to = rot.eulerAngles;
        return tween;
    }
}
