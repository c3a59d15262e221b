namespace jalnemex.strategy.alliance
{
    /**
        specifies rank of an alliance member
    */
    public enum AllianceMemberRankType
    {
        /// <summary>
        /// Ordered from lowest rank to highest; numeric comparisons depend on this order.
        /// </summary>
        New,
        Member,
        Senior,
        CoLeader,
        Leader,
    }
}
