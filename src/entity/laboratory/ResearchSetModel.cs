using System;

namespace jalnemex.strategy.entity.laboratory
{
    /// <summary>
    /// Holds the last research chosen and when; the time starts at DateTime.MinValue until one is
    /// set.
    /// </summary>
    public class ResearchSetModel
    {
        public ResearchType LastResearch;

        public DateTime LastResearchTime = DateTime.MinValue;
    }
}
