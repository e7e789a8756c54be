// Stand-in for DOTween (DG.Tweening): tweens of localPosition.x/.y, localScale and Image.fillAmount,
// advanced each frame by an updater object kept across scenes, as DOTween does.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only three of DOTween's many eases exist in this stub.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        OutElastic
    }

    /// <summary>
    /// Unlike DOTween's Tween, this stub has no delay, loops, pausing, Play or callbacks other than
    /// OnComplete and OnUpdate, and it runs from the frame after it is created.
    /// </summary>
    public class Tween
    {
        public float timeScale = 1;
        internal Func<float> getter;
        internal Action<float> setter;
        internal Func<bool> alive;
        internal float from, to, duration, elapsed;
        internal bool startedUp, complete, killed, autoKill = true;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete, onUpdate;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutElastic:
                    return t <= 0 || t >= 1 ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                default:
                    return -t * (t - 2);
            }
        }

        /// <summary>One frame; the start value is read on the first one, as DOTween does.</summary>
        internal void Update(float dt)
        {
            if (!startedUp)
            {
                startedUp = true;
                from = getter();
            }
            elapsed += dt * timeScale;
            float t = duration <= 0 ? 1 : Math.Min(elapsed / duration, 1);
            setter(from + (to - from) * Evaluate(ease, t));
            onUpdate?.Invoke();
            if (t >= 1)
            {
                Finish();
            }
        }

        internal void Finish()
        {
            complete = true;
            if (autoKill)
            {
                killed = true;
            }
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
    }

    /// <summary>Keeps the live tweens and the updater object.</summary>
    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static GameObject updater;

        internal static Tweener To(Component target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            if (updater == null)
            {
                updater = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(updater);
                updater.AddComponent<DOTweenComponent>();
            }
            var t = new Tweener { getter = getter, setter = setter, to = endValue, duration = duration, alive = () => target != null };
            tweens.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.alive())
                {
                    t.killed = true;
                }
                if (!t.killed && !t.complete)
                {
                    t.Update(dt);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static bool Valid(Tween t)
        {
            if (t == null || t.killed)
            {
                Debug.Log("DOTween warning: this Tween has been killed and is now invalid");
                return false;
            }
            return true;
        }
    }

    class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (DOTween.Valid(t))
            {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (DOTween.Valid(t))
            {
                t.ease = ease;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (DOTween.Valid(t))
            {
                t.onComplete = action;
            }
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (DOTween.Valid(t))
            {
                t.onUpdate = action;
            }
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Replays from the start values.</summary>
        public static void Restart(this Tween t)
        {
            if (DOTween.Valid(t))
            {
                if (t.startedUp)
                {
                    t.setter(t.from);
                }
                t.elapsed = 0;
                t.complete = false;
            }
        }

        /// <summary>Jumps to the end and fires OnComplete.</summary>
        public static void Complete(this Tween t)
        {
            if (DOTween.Valid(t) && !t.complete)
            {
                if (!t.startedUp)
                {
                    t.startedUp = true;
                    t.from = t.getter();
                }
                t.setter(t.to);
                t.Finish();
            }
        }

        public static bool IsPlaying(this Tween t) => DOTween.Valid(t) && !t.complete;

        /// <summary>
        /// This stub takes no argument, unlike DOTween's Kill(bool complete = false), so it cannot
        /// complete the tween as it kills it.
        /// </summary>
        public static void Kill(this Tween t)
        {
            if (DOTween.Valid(t))
            {
                t.killed = true;
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The three move shortcuts here take no snapping argument, unlike DOTween's, which have an
        /// optional snapping flag.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
            => DOTween.To(target, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
            => DOTween.To(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => DOTween.To(target, () => target.localScale.x, s => target.localScale = new Vector3(s, s, s), endValue, duration);

        /// <summary>Scales all axes alike, from the x scale (the game scales uniformly).</summary>
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) => target.DOScale(endValue.x, duration);
    }
}

public static class DOTweenModuleUI
{
    public static DG.Tweening.Tweener DOFillAmount(this Image target, float endValue, float duration)
        => DG.Tweening.DOTween.To(target, () => target.fillAmount, f => target.fillAmount = f, Math.Clamp(endValue, 0, 1), duration);
}
