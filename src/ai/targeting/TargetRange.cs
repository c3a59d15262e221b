namespace jalnemex.strategy.ai.targeting
{
    /*
    Defines what is the AI able to target 
    */
    public enum TargetRange
    {
        /// <summary>
        /// Melee or Ranged attack reach.
        /// </summary>
        None,
        Melee,
        Ranged,
    }

}
