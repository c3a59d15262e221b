/*
 * Error codes for sprite animation playback, where NONE, the default value 0, stands for no error.
 */
using UnityEngine;

namespace core.spriteanimations
{
    public enum AnimationError
    {
        NONE,
        NONE_ANIMATION_TYPE,
        NOT_TIME_YET,
        UNABLE_TO_PARSE_DIRECTION,
        NO_ANIMATION_DESCRIPTION_DATA,
        NO_ANIMATION_PLAYBACK_DESCRIPTION,
        PLAY_ONCE_ANIMATION_ALREADY_FINISHED,
        SPRITES_LESS_THAN_FRAME,
        NO_FRAMES,
        NO_SPRITE_SHEET_LAYOUT,
        ANIMATOR_NULL
    }
}
