// Stand-in for the DOTween library: a tween of a transform's y scale, run over the player's frames
// in scaled time, and killed when it completes.
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        public bool active = true;
        public bool playedOnce;
        public float position;
        internal float duration;

        public bool IsComplete()
        {
            return position >= duration;
        }

        public int CompletedLoops()
        {
            return IsComplete() ? 1 : 0;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScaleY(this Transform target, float endValue, float duration)
        {
            float startValue = target.localScale.y;
            Tween tween = new Tween();
            tween.duration = duration;
            Core.TweenRunner.Run(tween, () =>
            {
                if (target == null)
                {
                    return false;
                }
                // Progress is linear in time, while DOTween's default ease is OutQuad, so the
                // values between start and end differ from the real library.
                float t = duration <= 0 ? 1f : tween.position / duration;
                target.localScale = new Vector3(target.localScale.x, startValue + (endValue - startValue) * t, target.localScale.z);
                return true;
            });
            return tween;
        }
    }
}

namespace DG.Tweening.Core
{
    internal static class TweenRunner
    {
        // Applies the tween at once, then on every frame until it completes.
        internal static void Run(Tween tween, System.Func<bool> apply)
        {
            tween.playedOnce = true;
            if (!Step(tween, apply, 0f))
            {
                return;
            }
            Player.frameUpdates.Add(() => Step(tween, apply, Time.deltaTime));
        }

        static bool Step(Tween tween, System.Func<bool> apply, float deltaTime)
        {
            tween.position = System.Math.Min(tween.duration, tween.position + deltaTime);
            if (!apply() || tween.IsComplete())
            {
                tween.active = false;
                return false;
            }
            return true;
        }
    }
}

namespace DG.Tweening.Core.Enums
{
    /// <summary>
    /// DOTween also defines Late, Fixed and Manual.
    /// </summary>
    public enum UpdateType { Normal }
}
