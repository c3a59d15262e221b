/*
 * Selection animation style, where Punch is 0 and Blink is 1.
 */
using UnityEngine;

namespace jalnemex.core.ui.animations
{
    public enum SelectionAnimationType
    {
        Punch,
        Blink
    }
}
