namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Passes while the battle target is within attack range.
    /// </summary>
    public class TargetWithinRange : IBehaviorCondition
    {
        public bool Pass(RuntimeBehavior runtimeBehavior)
        {
            return runtimeBehavior.TargetWithinRange;
        }
    }
}
