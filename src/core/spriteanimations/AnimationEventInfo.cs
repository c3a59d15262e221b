/*
 * Describes an event on a given animation frame: the effect it targets, what to do to it, and when
 * that ends.
 */
using UnityEngine;

namespace core.spriteanimations
{
    public struct AnimationEventInfo
    {
        public string EffectName;
        public PartEventAction Action;
        public PartEventEnd End;
        public int Frame;
    }

    public enum PartEventAction
    {
        None,
        TurnOn,
        TurnOff,
        Shoot
    }

    public enum PartEventEnd
    {
        None,
        NextFrame,
        NextAnimation,
        LoopWithRestart
    }
}
