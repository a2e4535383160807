// A small working replacement for DOTween (not DOTween's code): the Transform and RectTransform
// tweens, eases and tween controls that the library calls. A component of its own advances the
// tweens on the stand-in's frames; a tween is killed once it completes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        OutQuad,
        OutBack,
        InBack,
        OutCubic,
    }

    /// <summary>
    /// Moves a Vector3 value from its start to its end over the duration, on the ease's curve.
    /// </summary>
    public class Tweener
    {
        readonly Transform m_Target;
        readonly Func<Vector3> m_Getter;
        readonly Action<Vector3> m_Setter;
        readonly float m_Duration;
        Vector3 m_Start;
        Vector3 m_End;
        Ease m_Ease = Ease.OutQuad;
        bool m_RealTime;
        TweenCallback m_OnComplete;
        float m_Elapsed;
        bool m_Complete;
        bool m_Killed;

        internal Tweener(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            m_Target = target;
            m_Getter = getter;
            m_Setter = setter;
            m_Start = getter();
            m_End = end;
            m_Duration = duration;
            DOTweenComponent.instance.tweens.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            m_Ease = ease;
            return this;
        }

        /// <summary>
        /// True runs the tween on real time, so it goes on at timeScale 0.
        /// </summary>
        public Tweener SetUpdate(bool isIndependentUpdate)
        {
            m_RealTime = isIndependentUpdate;
            return this;
        }

        /// <summary>
        /// Replaces the callback called when the tween completes.
        /// </summary>
        public Tweener OnComplete(TweenCallback action)
        {
            m_OnComplete = action;
            return this;
        }

        public Tweener ChangeEndValue(object newEndValue, bool snapStartValue)
        {
            m_End = newEndValue is Vector2 anchored ? anchored : (Vector3)newEndValue;
            if (snapStartValue)
            {
                m_Start = m_Getter();
            }
            return this;
        }

        /// <summary>
        /// Plays again from the start; a killed tween stays killed.
        /// </summary>
        public void Restart()
        {
            m_Elapsed = 0;
            m_Complete = false;
        }

        /// <summary>
        /// Stops the tween where it is, without its callback.
        /// </summary>
        public void Kill()
        {
            m_Killed = true;
        }

        public bool IsComplete()
        {
            return m_Complete;
        }

        /// <summary>
        /// False once the tween is killed.
        /// </summary>
        internal bool Advance()
        {
            if (m_Killed || m_Target == null)
            {
                return false;
            }
            if (m_Complete)
            {
                return true;
            }
            m_Elapsed += m_RealTime ? UnityEngine.Time.unscaledDeltaTime : UnityEngine.Time.deltaTime;
            float t = m_Duration <= 0 ? 1 : Math.Min(1, m_Elapsed / m_Duration);
            m_Setter(Vector3.LerpUnclamped(m_Start, m_End, Evaluate(m_Ease, t)));
            if (t >= 1)
            {
                m_Complete = true;
                m_OnComplete?.Invoke();
                m_Killed |= m_Complete;
            }
            return !m_Killed;
        }

        static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                case Ease.InBack:
                    return t * t * ((s + 1) * t - s);
                case Ease.OutCubic:
                    t -= 1;
                    return t * t * t + 1;
                default:
                    return t * (2 - t);
            }
        }
    }

    /// <summary>
    /// Made on the first tween; advances every tween once a frame.
    /// </summary>
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent s_Instance;

        internal readonly List<Tweener> tweens = new List<Tweener>();

        internal static DOTweenComponent instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
                }
                return s_Instance;
            }
        }

        void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (!tween.Advance())
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition, v => target.localPosition = new Vector3(v.x, target.localPosition.y, target.localPosition.z), new Vector3(endValue, 0, 0), duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition, v => target.localPosition = new Vector3(target.localPosition.x, v.y, target.localPosition.z), new Vector3(0, endValue, 0), duration);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.anchoredPosition, v => target.anchoredPosition = new Vector2(v.x, target.anchoredPosition.y), new Vector3(endValue, 0, 0), duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.anchoredPosition, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v.y), new Vector3(0, endValue, 0), duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        }
    }
}
