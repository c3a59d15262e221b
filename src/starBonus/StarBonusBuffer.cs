namespace jalnemex.strategy.starBonus
{
    using System;

    /// <summary>
    /// One star bonus: the stars gathered toward its threshold, and when it last paid out.
    /// </summary>
    public class StarBonusBuffer
    {
        public int StarCount;

        /// <summary>
        /// MinValue for a buffer that never paid out.
        /// </summary>
        public DateTime FlushTimestamp = DateTime.MinValue;
    }
}
