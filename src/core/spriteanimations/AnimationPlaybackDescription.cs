using System.Collections.Generic;

namespace core.spriteanimations
{
    /// <summary>
    /// One animation of a sprite part: its type, frame count, total time and playback, and the
    /// effect events fired on its frames (null when it has none).
    /// </summary>
    public struct AnimationPlaybackDescription
    {
        public string AnimationType;
        public int Frames;
        public float Time;
        public AnimationPlaybackType PlaybackType;
        public List<AnimationEventInfo> Events;
    }
}
