namespace jalnemex.strategy.telemetry
{
    /// <summary>
    /// One telemetry event with a snapshot of the player's state when it happened, and the
    /// event's own numbers and strings (null when it has none).
    /// </summary>
    public class TelemetryRecord
    {
        public TelemetryEvent Type;

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC.
        /// </summary>
        public long Date;

        public int Gold;
        public int Water;
        public int Ruby;
        public int Xp;
        public int Trophies;
        public int HqLevel;

        /// <summary>
        /// Gameplay seconds played so far.
        /// </summary>
        public int Lifetime;

        public int FreeBuilders;
        public int[] Numbers;
        public string[] Strings;
    }
}
