using jalnemex.core.collections;

namespace core.spriteanimations
{
    /// <summary>
    /// One layer (host) of an animated entity: its facings and its animations keyed by type.
    /// </summary>
    public class ObjectPart
    {
        public string Host;

        /// <summary>
        /// One entry per compass sector, DirectionCount of them; each names the drawn facing (Order)
        /// and whether it is mirrored.
        /// </summary>
        public AnimationDirection[] Directions;

        public int DirectionCount;

        public IReadOnlyDictionary<string, AnimationPlaybackDescription> Animations;

        /// <summary>
        /// Sprites this part takes in a sheet holding the given types: each type it has is stored in
        /// DirectionCount / 2 + 1 facings.
        /// </summary>
        public int GetTotalFramesOfAnimations(string[] animationTypes)
        {
            var total = 0;
            for (var i = 0; i < animationTypes.Length; i++)
            {
                AnimationPlaybackDescription playback;
                if (Animations.TryGetValue(animationTypes[i], out playback))
                {
                    total += playback.Frames * (DirectionCount / 2 + 1);
                }
            }
            return total;
        }
    }
}
