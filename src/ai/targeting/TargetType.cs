/*
 * Bit flags where AnyAltitude is 1 | 2 = 3, AnyTarget is 4 | 8 | 16 | 32 = 60, and Any sets all
 * six bits, giving 63.
 */
using System;

namespace jalnemex.strategy.ai.targeting
{
    [Flags]
    public enum TargetType
    {
        None = 0,
        Air = 1 << 0,
        Ground = 1 << 1,
        Defences = 1 << 2,
        Resources = 1 << 3,
        Wall = 1 << 4,
        Unit = 1 << 5,

        AnyAltitude = Air | Ground,

        AnyTarget = Defences | Resources | Wall | Unit,

        Any = Air | Ground | Defences | Resources | Wall | Unit,
    }
}
