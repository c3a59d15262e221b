namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Passes while the battle target is alive.
    /// </summary>
    public class TargetAliveCondition : IBehaviorCondition
    {
        public bool Pass(RuntimeBehavior runtimeBehavior)
        {
            return runtimeBehavior.TargetAlive;
        }
    }
}
