namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Passes when the battle target is not alive.
    /// </summary>
    public class TargetDeadCondition : IBehaviorCondition
    {
        public bool Pass(RuntimeBehavior runtimeBehavior)
        {
            return !runtimeBehavior.TargetAlive;
        }
    }
}
