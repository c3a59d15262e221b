/*
 * Pooled result of GetNextSprite: the sprite to show, its horizontal flip and the playback
 * description.
 */
using UnityEngine;

namespace core.spriteanimations
{
    public class SpriteInfo
    {
        public Sprite Main;
        public bool FlipX;
        public AnimationPlaybackDescription PlaybackDescription;

        public static SpriteInfo Empty()
        {
            return new SpriteInfo();
        }
    }
}
