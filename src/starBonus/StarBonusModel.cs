namespace jalnemex.strategy.starBonus
{
    using System.Collections.Generic;

    /// <summary>
    /// The star bonus buffers, the stars each needs to pay out, and how long a paid-out buffer
    /// stays closed.
    /// </summary>
    public class StarBonusModel
    {
        public List<StarBonusBuffer> Buffers = new List<StarBonusBuffer>();

        public int StarThreshold;

        public float CooldownHours;
    }
}
