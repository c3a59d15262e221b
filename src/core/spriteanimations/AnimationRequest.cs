namespace core.spriteanimations
{
    /// <summary>
    /// What a sprite animator is asked to play: an animation type (a name such as
    /// AnimationType.Idle) and how to play it. The default value asks for nothing.
    /// </summary>
    public struct AnimationRequest
    {
        public string AnimationType;
        public AnimationPlaybackType AnimationPlaybackType;

        public static AnimationRequest Loop(string animationType)
        {
            return new AnimationRequest { AnimationType = animationType, AnimationPlaybackType = AnimationPlaybackType.Loop };
        }

        public static AnimationRequest Once(string animationType)
        {
            return new AnimationRequest { AnimationType = animationType, AnimationPlaybackType = AnimationPlaybackType.Once };
        }
    }
}
