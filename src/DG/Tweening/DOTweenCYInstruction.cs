/*
 * Custom yield instructions let a Unity coroutine pause until a DOTween tween reaches a given
 * state: completion, rewind, kill, a loop count, a position, or its first play. Each one wraps a
 * single tween, and Unity polls its keepWaiting every frame. Every check also requires t.active,
 * so a killed tween always ends the wait instead of blocking the coroutine.
 */
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using UnityEngine;

#pragma warning disable 1591

namespace DG.Tweening
{
    /// <summary>
    /// Shortcut for common yield instructions
    /// </summary>
    public static class DOTweenCYInstruction
    {
        public class WaitForCompletion : CustomYieldInstruction
        {
            readonly Tween t;
            public WaitForCompletion(Tween tween) { t = tween; }
            public override bool keepWaiting { get { return t.active && !t.IsComplete(); } }
        }
        public class WaitForRewind : CustomYieldInstruction
        {
            readonly Tween t;
            public WaitForRewind(Tween tween) { t = tween; }
            /// <summary>
            /// Keeps waiting while the tween has not played yet, or while its position times
            /// (completed loops + 1) is above zero. For example, position 0.5 with no completed
            /// loops gives 0.5 and keeps waiting, and only a rewind to 0 ends it.
            /// </summary>
            public override bool keepWaiting { get { return t.active && (!t.playedOnce || t.position * (t.CompletedLoops() + 1) > 0); } }
        }
        public class WaitForKill : CustomYieldInstruction
        {
            readonly Tween t;
            public WaitForKill(Tween tween) { t = tween; }
            public override bool keepWaiting { get { return t.active; } }
        }
        public class WaitForElapsedLoops : CustomYieldInstruction
        {
            readonly Tween t;
            readonly int elapsedLoops;
            public WaitForElapsedLoops(Tween tween, int elapsedLoops)
            {
                t = tween;
                this.elapsedLoops = elapsedLoops;
            }
            public override bool keepWaiting { get { return t.active && t.CompletedLoops() < elapsedLoops; } }
        }
        public class WaitForPosition : CustomYieldInstruction
        {
            readonly Tween t;
            readonly float position;
            public WaitForPosition(Tween tween, float position)
            {
                t = tween;
                this.position = position;
            }
            /// <summary>
            /// The target is compared with the position scaled by completed loops plus one. For
            /// example, position 0.4 after one completed loop gives 0.8, so a target of 0.6 counts
            /// as reached.
            /// </summary>
            public override bool keepWaiting { get { return t.active && t.position * (t.CompletedLoops() + 1) < position; } }
        }
        public class WaitForStart : CustomYieldInstruction
        {
            readonly Tween t;
            public WaitForStart(Tween tween) { t = tween; }
            public override bool keepWaiting { get { return t.active && !t.playedOnce; } }
        }
    }
}
