namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Passes when the battle target is dead or out of attack range.
    /// </summary>
    public class TargetDeadOrNotWithinRange : IBehaviorCondition
    {
        public bool Pass(RuntimeBehavior runtimeBehavior)
        {
            return !runtimeBehavior.TargetAlive || !runtimeBehavior.TargetWithinRange;
        }
    }
}
