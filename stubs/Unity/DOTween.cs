// Stand-in for DOTween (DG.Tweening): a tween moves a float from its start value to its end over its duration, as the frames pass.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening;

public enum Ease
{
    OutQuad,
    Linear,
}

public class Tween(Func<float> getter, Action<float> setter, float endValue, float duration)
{
    private float startValue, elapsed;
    private bool started;
    private Ease ease = Ease.OutQuad;
    private Action onUpdate, onComplete;

    public void Kill() => DOTween.tweens.Remove(this);

    public Tween SetEase(Ease ease)
    {
        this.ease = ease;
        return this;
    }

    public Tween OnUpdate(Action action)
    {
        onUpdate = action;
        return this;
    }

    public Tween OnComplete(Action action)
    {
        onComplete = action;
        return this;
    }

    internal void Step(float deltaTime)
    {
        if (!started)
        {
            startValue = getter();
            started = true;
        }
        elapsed += deltaTime;
        float t = Math.Min(elapsed / duration, 1f);
        setter(startValue + (endValue - startValue) * (ease == Ease.Linear ? t : t * (2f - t)));
        onUpdate?.Invoke();
        if (t >= 1f)
        {
            Kill();
            onComplete?.Invoke();
        }
    }
}

public static class DOTween
{
    internal static readonly List<Tween> tweens = new List<Tween>();

    public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
    {
        Tween tween = new Tween(getter, setter, endValue, duration);
        tweens.Add(tween);
        return tween;
    }

    internal static void Step(float deltaTime)
    {
        foreach (Tween tween in tweens.ToArray())
        {
            if (tweens.Contains(tween))
            {
                tween.Step(deltaTime);
            }
        }
    }
}

public static class ShortcutExtensions
{
    public static Tween DOMoveX(this Transform target, float endValue, float duration) => DOTween.To(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);

    public static Tween DOMoveY(this Transform target, float endValue, float duration) => DOTween.To(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);

    public static Tween DOLocalMoveX(this Transform target, float endValue, float duration) => DOTween.To(() => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);
}
