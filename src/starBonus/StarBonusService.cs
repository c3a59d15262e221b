namespace jalnemex.strategy.starBonus
{
    using System;

    /// <summary>
    /// Finds the buffer that collects stars: among the buffers whose cooldown since their last payout
    /// has passed, the one that paid out longest ago.
    /// </summary>
    public class StarBonusService
    {
        [Inject]
        public StarBonusModel StarBonusModel { get; set; }

        /// <summary>
        /// Null while every buffer is still cooling down.
        /// </summary>
        public StarBonusBuffer GetOldestAvailableBuffer()
        {
            StarBonusBuffer oldest = null;
            var now = DateTime.Now;
            for (int i = 0; i < StarBonusModel.Buffers.Count; i++)
            {
                var buffer = StarBonusModel.Buffers[i];
                var available = buffer.FlushTimestamp == DateTime.MinValue ||
                                buffer.FlushTimestamp.AddHours(StarBonusModel.CooldownHours) <= now;
                if (available && (oldest == null || buffer.FlushTimestamp < oldest.FlushTimestamp))
                {
                    oldest = buffer;
                }
            }
            return oldest;
        }

        public int GetStarThreshold()
        {
            return StarBonusModel.StarThreshold;
        }
    }
}
