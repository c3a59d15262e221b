using UnityEngine;

namespace core.spriteanimations
{
    public class SpriteAnimationRequest
    {
        public string Key; //unit sheet key
        public string Host; //which element? arms head legs eyes hand
        public string AnimationAddress;
        public int Level;
        /// <summary>
        /// Facing vector used to pick among the part's animation directions.
        /// </summary>
        public Vector2 Forward;
        public int Frame;
        public string AnimationType;
        public string SpritesheetBasePath;
        public int KeyIndex; //which key? origin default brainy
        /// <summary>
        /// Offset for entities with more than one part of the same host kind.
        /// </summary>
        public int HostOffset; //some unit have more than two legs or(and) arms
    }
}
