namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Passes while the battle target is out of attack range.
    /// </summary>
    public class TargetNotWithinRange : IBehaviorCondition
    {
        public bool Pass(RuntimeBehavior runtimeBehavior)
        {
            return !runtimeBehavior.TargetWithinRange;
        }
    }
}
