/*
 * Bit flags: MANUAL_MAPPING combined with MANUAL_LAUNCH gives 3, and AUTOMATIC, 0, means neither
 * bit is set.
 */
using System;

namespace strange.extensions.context.api
{
    [Flags]
    public enum ContextStartupFlags
    {
        AUTOMATIC = 0,
        MANUAL_MAPPING = 1,
        MANUAL_LAUNCH = 2
    }
}
