/*
 * Playback mode, where None is 0 and Loop, Once and PingPong are 1 to 3.
 */
using UnityEngine;

namespace core.spriteanimations
{
    public enum AnimationPlaybackType
    {
        None = 0,
        Loop = 1,
        Once = 2,
        PingPong = 3
    }
}
