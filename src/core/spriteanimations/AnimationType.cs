namespace core.spriteanimations
{
    /// <summary>
    /// Names of the sprite animations, as they appear in the animation setups' "type" and the
    /// layouts' "types".
    /// </summary>
    public static class AnimationType
    {
        public const string Idle = "Idle";
        public const string Walk = "Walk";
        public const string Attack = "Attack";
        public const string Appear = "Appear";
        public const string Disappear = "Disappear";
        public const string BuildingWork = "BuildingWork";
    }
}
