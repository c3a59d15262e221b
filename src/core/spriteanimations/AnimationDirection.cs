namespace core.spriteanimations
{
    /// <summary>
    /// One facing of a sprite part: its 1-based order among the part's drawn directions and
    /// whether the sprite is mirrored to show it.
    /// </summary>
    public struct AnimationDirection
    {
        public readonly int Order;
        public readonly bool FlipX;

        public AnimationDirection(int keyIndex, bool flipX)
        {
            Order = keyIndex;
            FlipX = flipX;
        }
    }
}
