// Stand-in for the DOTween tween library (DG.Tweening): tweens of Vector3 values and sequences,
// stepped by EngineHost's frame loop in scaled time. Only what the scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LogBehaviour
    {
        ErrorsOnly
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// All three settings are ignored here; DOTween's Init applies the recycling, safe mode and
        /// log level it is given.
        /// </summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
        }

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return new Tweener(getter, setter, endValue, duration, null);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                tween.Step(deltaTime);
            }
        }
    }

    /// <summary>
    /// A tween takes its start value when it first steps; loops of -1 run forever.
    /// </summary>
    public abstract class Tween
    {
        internal float duration;
        internal float position;
        internal bool isStarted;
        internal bool isRelative;
        internal int loops = 1;
        internal LoopType loopType;
        internal Action onComplete;
        internal UnityEngine.Object target;
        float elapsed;

        internal Tween(float duration, UnityEngine.Object target)
        {
            this.duration = duration;
            this.target = target;
            DOTween.tweens.Add(this);
        }

        internal abstract void Begin();

        internal abstract void Apply(float progress);

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tween SetRelative()
        {
            isRelative = true;
            return this;
        }

        internal void Step(float deltaTime)
        {
            if (target is not null && !target)
            {
                DOTween.tweens.Remove(this);
                return;
            }
            if (!isStarted)
            {
                isStarted = true;
                Begin();
            }
            elapsed += deltaTime;
            int loop = duration > 0 ? (int)(elapsed / duration) : Math.Max(loops, 1);
            if (loops > 0 && loop >= loops)
            {
                Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
                DOTween.tweens.Remove(this);
                if (onComplete != null)
                {
                    onComplete();
                }
                return;
            }
            float progress = (elapsed - loop * duration) / duration;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - progress : progress);
        }
    }

    public class Tweener : Tween
    {
        Func<Vector3> getter;
        Action<Vector3> setter;
        Vector3 startValue;
        Vector3 endValue;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, UnityEngine.Object target) : base(duration, target)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
        }

        internal override void Begin()
        {
            startValue = getter();
            if (isRelative)
            {
                endValue = startValue + endValue;
            }
        }

        internal override void Apply(float progress)
        {
            setter(startValue + (endValue - startValue) * progress);
        }
    }

    /// <summary>
    /// Its tweens stand at time positions; each starts when the sequence first reaches it.
    /// </summary>
    public class Sequence : Tween
    {
        List<Tween> children = new List<Tween>();
        float lastPosition;

        internal Sequence() : base(0, null)
        {
        }

        public Sequence Append(Tween tween)
        {
            return Insert(duration, tween);
        }

        public Sequence Join(Tween tween)
        {
            return Insert(lastPosition, tween);
        }

        public Sequence Insert(float atPosition, Tween tween)
        {
            DOTween.tweens.Remove(tween);
            tween.position = atPosition;
            lastPosition = atPosition;
            children.Add(tween);
            duration = Math.Max(duration, atPosition + tween.duration);
            return this;
        }

        public float Duration(bool includeLoops)
        {
            // A loop count of -1 gives one cycle's length here, where DOTween returns infinity for
            // infinite loops.
            return includeLoops && loops > 1 ? duration * loops : duration;
        }

        internal override void Begin()
        {
        }

        internal override void Apply(float progress)
        {
            float at = progress * duration;
            foreach (Tween child in children)
            {
                if (!child.isStarted)
                {
                    if (at < child.position)
                    {
                        continue;
                    }
                    child.isStarted = true;
                    child.Begin();
                }
                child.Apply(Math.Clamp((at - child.position) / child.duration, 0, 1));
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform transform, Vector3 endValue, float duration)
        {
            return new Tweener(() => transform.position, value => transform.position = value, endValue, duration, transform);
        }

        public static Tween DOMoveX(this Transform transform, float endValue, float duration)
        {
            return new Tweener(() => transform.position, value => transform.position = new Vector3(value.x, transform.position.y, transform.position.z), new Vector3(endValue, 0, 0), duration, transform);
        }

        public static Tween DOMoveY(this Transform transform, float endValue, float duration)
        {
            return new Tweener(() => transform.position, value => transform.position = new Vector3(transform.position.x, value.y, transform.position.z), new Vector3(0, endValue, 0), duration, transform);
        }

        public static Tween DOLocalMoveY(this Transform transform, float endValue, float duration)
        {
            return new Tweener(() => transform.localPosition, value => transform.localPosition = new Vector3(transform.localPosition.x, value.y, transform.localPosition.z), new Vector3(0, endValue, 0), duration, transform);
        }

        public static Tween DORotate(this Transform transform, Vector3 endValue, float duration)
        {
            // Euler angles are blended component by component, so going from 350 to 10 degrees
            // turns 340 degrees backwards; DOTween's default rotate mode takes the shortest way,
            // 20 degrees.
            return new Tweener(() => transform.eulerAngles, value => transform.eulerAngles = value, endValue, duration, transform);
        }

        public static Tween DOScaleY(this Transform transform, float endValue, float duration)
        {
            return new Tweener(() => transform.localScale, value => transform.localScale = new Vector3(transform.localScale.x, value.y, transform.localScale.z), new Vector3(0, endValue, 0), duration, transform);
        }
    }
}
