using System;
using System.Collections.Generic;

namespace jalnemex.strategy.entity.laboratory
{
    /// <summary>
    /// Holds the last research chosen and when; the time starts at DateTime.MinValue until one is
    /// set. InitializeResearchSetModelCommand fills the description tables and the research levels
    /// from the research data files.
    /// </summary>
    public class ResearchSetModel
    {
        public ResearchType LastResearch;

        public DateTime LastResearchTime = DateTime.MinValue;

        public Dictionary<ResearchType, ResearchMutableModel> Research;

        public Dictionary<ResearchType, ResearchCostImmutableModel> CostDescriptions;

        public Dictionary<ResearchType, ResearchImprovementImmutableModel> ImprovementDescriptions;

        public Dictionary<ResearchType, ResearchInfoImmutableModel> InfoDescriptions;
    }
}
