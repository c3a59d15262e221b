using System;

namespace jalnemex.strategy.enemyRaid
{
    /// <summary>
    /// The current time as Unix seconds (UTC), the unit raid AttackTime values are stored in.
    /// </summary>
    public static class Timing
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static double GetUTC()
        {
            return (DateTime.UtcNow - Epoch).TotalSeconds;
        }
    }
}
