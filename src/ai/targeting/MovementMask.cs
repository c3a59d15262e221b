/*
 * Bit flags where Air is Land | Walls | Buildings, which is 1 + 2 + 4 = 7.
 */
using System;

namespace jalnemex.strategy.ai.targeting
{
    [Flags]
    public enum MovementMask
    {
        None = 0,
        Land = 1 << 0,
        Walls = 1 << 1,
        Buildings = 1 << 2,
        
        Air = Land | Walls | Buildings
    }
}
