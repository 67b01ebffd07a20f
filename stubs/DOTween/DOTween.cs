// Stand-in for DOTween: a small working tween engine with the calls the game makes. Tweens play from
// creation, advance every frame on scaled or unscaled time (SetUpdate(true)), and are killed on completion
// unless SetAutoKill(false).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce }
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
    public delegate void TweenCallback();

    public abstract class Tween {
        internal object id;
        internal UnityEngine.Object target;
        internal float delay, duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, unscaled, playing = true, started, complete, killed, isFrom;
        internal TweenCallback onComplete, onUpdate;

        internal abstract void Begin();
        internal abstract void Apply(float eased);
        internal virtual void Rewound() { }

        internal void Advance(float dt) {
            if (!playing || complete || killed) return;
            elapsed += dt;
            if (elapsed < delay) return;
            if (!started) { started = true; Begin(); }
            float t = duration <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / duration);
            Apply(Eases.Evaluate(ease, t));
            onUpdate?.Invoke();
            if (t >= 1) Finish();
        }

        internal void Finish() {
            complete = true;
            playing = false;
            onComplete?.Invoke();
            if (autoKill) killed = true;
        }

        internal void Rewind(bool includeDelay) {
            if (started) Apply(0);
            elapsed = includeDelay ? 0 : delay;
            complete = false;
            playing = false;
            Rewound();
        }
    }

    public class Tweener : Tween {
        internal Action<object> changeEnd;
        internal Action<float> apply;
        internal Action begin, from;
        internal override void Begin() => begin?.Invoke();
        internal override void Apply(float eased) => apply(eased);
        // Changes the end value and plays again from the current value.
        public Tweener ChangeEndValue(object newEndValue, bool snapStartValue = false) {
            // snapStartValue is ignored in this stub. Clearing started makes Begin read the start
            // from the getter again, so after From the start stays the same and otherwise it
            // always becomes the current value. DOTween keeps the old start value unless
            // snapStartValue is true.
            changeEnd(newEndValue);
            elapsed = 0; started = false; complete = false;
            if (!killed) playing = true;
            return this;
        }
    }

    public static class DOTween {
        internal static List<Tween> tweens = new List<Tween>();
        /// <summary>
        /// Init does nothing and returns null in this stub, unlike DOTween, which sets up its
        /// engine and returns its settings object.
        /// </summary>
        public static object Init(bool? recycleAllByDefault = null) => null;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, v => Convert.ToSingle(v));
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            Make(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t), v => Convert.ToInt32(v));

        internal static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<object, T> cast) {
            T start = default(T), end = endValue;
            Tweener tw = new Tweener { duration = duration };
            tw.begin = () => { if (!tw.isFrom) start = getter(); };
            tw.apply = t => setter(lerp(start, end, t));
            tw.changeEnd = v => end = cast(v);
            tw.from = () => { T current = getter(); start = end; end = current; setter(start); tw.started = true; };
            tweens.Add(tw);
            return tw;
        }

        // The tweens with this id; only the playing ones when playingOnly; null when there are none.
        public static List<Tween> TweensById(object id, bool playingOnly = false) {
            List<Tween> found = tweens.Where(t => !t.killed && Equals(t.id, id) && (!playingOnly || (t.playing && !t.complete))).ToList();
            return found.Count == 0 ? null : found;
        }

        /// <summary>
        /// KillAll only empties the list here and never marks the tweens killed. A tween still held
        /// elsewhere stops advancing, yet IsPlaying can still report true for it. In DOTween,
        /// KillAll kills every tween.
        /// </summary>
        public static void KillAll() => tweens.Clear();

        internal static void Update() {
            foreach (Tween t in tweens.ToList()) {
                if (!ReferenceEquals(t.target, null) && t.target == null) t.killed = true;
                t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class TweenSettingsExtensions {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        // Starts from the given value and goes to the current one.
        public static Tweener From(this Tweener t) { t.isFrom = true; t.from(); return t; }
    }

    public static class TweenExtensions {
        public static T Play<T>(this T t) where T : Tween { if (!t.killed && !t.complete) t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        public static void Rewind(this Tween t, bool includeDelay = true) => t.Rewind(includeDelay);
        public static void Restart(this Tween t, bool includeDelay = true) {
            if (t.killed) return;
            t.Rewind(includeDelay);
            t.playing = true;
        }
        public static void Complete(this Tween t) {
            if (t.killed || t.complete) return;
            if (!t.started) { t.started = true; t.Begin(); }
            t.Apply(1);
            t.Finish();
        }
        public static void Kill(this Tween t, bool complete = false) {
            if (complete) t.Complete();
            t.killed = true;
        }
        public static bool IsPlaying(this Tween t) => t.playing && !t.complete && !t.killed;
    }

    public static class ShortcutExtensions {
        static Tweener On(Tweener t, UnityEngine.Object target) { t.target = target; return t; }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            On(DOTween.Make(() => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped, v => (Vector3)v), target);
        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            On(DOTween.Make(() => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.LerpUnclamped, v => (Vector3)v), target);
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            On(DOTween.Make(() => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration, Mathf.LerpUnclamped, v => Convert.ToSingle(v)), target);
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            On(DOTween.Make(() => target.alpha, a => target.alpha = a, endValue, duration, Mathf.LerpUnclamped, v => Convert.ToSingle(v)), target);

        // Shakes around the position it had when it started, settling back there at the end.
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10, float randomness = 90) {
            // vibrato and randomness are ignored in this stub. The camera instead takes a fresh
            // random XY offset every frame, scaled by strength times (1 - t). DOTween uses vibrato
            // for the number of shakes and randomness for their direction.
            Transform tr = target.transform;
            Vector3 origin = Vector3.zero;
            Tweener tw = new Tweener { duration = duration, target = target, ease = Ease.Linear };
            tw.begin = () => origin = tr.localPosition;
            tw.apply = t => tr.localPosition = t >= 1 || t <= 0 ? origin
                : origin + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0) * strength * (1 - t);
            tw.changeEnd = v => { };
            DOTween.tweens.Add(tw);
            return tw;
        }
    }

    static class Eases {
        const float Back = 1.70158f;
        internal static float Evaluate(Ease ease, float t) {
            switch (ease) {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - Mathf.Pow(-2 * t + 2, 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - Mathf.Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 3) / 2;
                case Ease.InBack: return (Back + 1) * t * t * t - Back * t * t;
                case Ease.OutBack: return 1 + (Back + 1) * Mathf.Pow(t - 1, 3) + Back * Mathf.Pow(t - 1, 2);
                case Ease.InOutBack: return t < 0.5f ? Evaluate(Ease.InBack, t * 2) / 2 : 0.5f + Evaluate(Ease.OutBack, t * 2 - 1) / 2;
                case Ease.InBounce: return 1 - Evaluate(Ease.OutBounce, 1 - t);
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                case Ease.InOutBounce: return t < 0.5f ? Evaluate(Ease.InBounce, t * 2) / 2 : 0.5f + Evaluate(Ease.OutBounce, t * 2 - 1) / 2;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    // Builds its tween from its own fields when it starts: a punch of the scale to endValueV3 and back,
    // or a fade of its CanvasGroup to endValueFloat.
    public class DOTweenAnimation : MonoBehaviour {
        public enum AnimationType { Scale, Fade }
        public AnimationType animationType;
        public float duration = 0.5f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public Vector3 endValueV3 = Vector3.one * 1.3f;
        public float endValueFloat;
        public bool autoPlay = true;
        public Tween tween;

        void Start() {
            if (animationType == AnimationType.Fade) tween = GetComponent<CanvasGroup>().DOFade(endValueFloat, duration);
            else {
                Vector3 rest = transform.localScale;
                // When the tween completes, this stub snaps the scale back to the one it had at
                // Start. DOTween's Scale animation leaves the target at the end scale.
                tween = transform.DOScale(endValueV3, duration).OnComplete(() => transform.localScale = rest);
            }
            tween.SetDelay(delay).SetEase(easeType).SetAutoKill(false);
            if (!autoPlay) tween.Pause();
        }

        /// <summary>
        /// fromHere is ignored in this stub. DOTween uses it to take the tween's values again from
        /// the current state.
        /// </summary>
        public void DORestart(bool fromHere = false) { if (tween != null) tween.Restart(); }
    }
}
