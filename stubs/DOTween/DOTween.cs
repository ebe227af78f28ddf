// Working replacement of the DOTween tween library: tweens change their value every frame over
// their duration in game time, with the ease given; kill, pause and play act on a target's tweens.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only two eases exist here, while DOTween's Ease enum has many more.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        InExpo
    }

    public enum LogBehaviour
    {
        ErrorsOnly
    }

    public class Tween
    {
        internal Object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal float[] from, to;
        internal Action<float[]> set;
        internal bool paused, killed;
        internal TweenCallback onComplete;

        internal void Apply(float t)
        {
            float e = ease == Ease.InExpo ? (t == 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f))) : t * (2f - t);
            float[] v = new float[from.Length];
            for (int i = 0; i < v.Length; i++) v[i] = from[i] + (to[i] - from[i]) * e;
            set(v);
        }
    }

    public class Tweener : Tween { }

    // Runs the tweens in the frame loop, like DOTween's own component.
    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update() => DOTween.Tick(Time.deltaTime);
    }

    public static class DOTween
    {
        static List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        /// <summary>
        /// The three options are ignored; DOTween's Init applies them, but here Init only makes the
        /// driver object.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) => Driver();

        static void Driver()
        {
            if (driver != null) return;
            tweens.Clear();
            GameObject go = new GameObject("[DOTween]");
            driver = go.AddComponent<DOTweenComponent>();
            Object.DontDestroyOnLoad(go);
        }

        /// <summary>
        /// complete is ignored: DOTween's KillAll(true) first sends each tween to its end and fires
        /// its callbacks, while here the tweens are only killed.
        /// </summary>
        public static int KillAll(bool complete = false) => Kill(null);

        internal static int Kill(Object target)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (target != null && !ReferenceEquals(t.target, target)) continue;
                tweens.Remove(t);
                t.killed = true;
                n++;
            }
            return n;
        }

        internal static int Pause(Object target, bool paused)
        {
            int n = 0;
            foreach (Tween t in tweens)
                if (ReferenceEquals(t.target, target) && t.paused != paused)
                {
                    t.paused = paused;
                    n++;
                }
            return n;
        }

        internal static Tweener To(Object target, float duration, float[] from, float[] to, Action<float[]> set)
        {
            Driver();
            Tweener t = new Tweener { target = target, duration = duration, from = from, to = to, set = set };
            tweens.Add(t);
            return t;
        }

        internal static void Tick(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                if (t.paused) continue;
                t.elapsed += dt;
                float f = t.duration <= 0f ? 1f : Mathf.Min(1f, t.elapsed / t.duration);
                t.Apply(f);
                if (f < 1f) continue;
                tweens.Remove(t);
                t.killed = true;
                try
                {
                    t.onComplete?.Invoke();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            DOTween.To(target, duration, new[] { target.position.x }, new[] { endValue }, v =>
            {
                Vector3 p = target.position;
                p.x = v[0];
                target.position = p;
            });

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            DOTween.To(target, duration, new[] { target.localPosition.x }, new[] { endValue }, v =>
            {
                Vector3 p = target.localPosition;
                p.x = v[0];
                target.localPosition = p;
            });

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 s = target.localPosition;
            return DOTween.To(target, duration, new[] { s.x, s.y, s.z }, new[] { endValue.x, endValue.y, endValue.z },
                v => target.localPosition = new Vector3(v[0], v[1], v[2]));
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            DOTween.To(target, duration, new[] { target.anchoredPosition.x }, new[] { endValue },
                v => target.anchoredPosition = new Vector2(v[0], target.anchoredPosition.y));

        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            DOTween.To(target, duration, new[] { target.color.a }, new[] { endValue }, v =>
            {
                Color c = target.color;
                c.a = v[0];
                target.color = c;
            });

        public static int DOKill(this Component target) => DOTween.Kill(target);
        public static int DOPause(this Component target) => DOTween.Pause(target, true);
        public static int DOPlay(this Component target) => DOTween.Pause(target, false);
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // Swaps start and end: the target jumps to the end value and tweens back.
        public static T From<T>(this T t) where T : Tweener
        {
            float[] from = t.from;
            t.from = t.to;
            t.to = from;
            t.Apply(0f);
            return t;
        }
    }
}
