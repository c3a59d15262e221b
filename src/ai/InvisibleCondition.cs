namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Passes while the entity is hidden.
    /// </summary>
    public class InvisibleCondition : IBehaviorCondition
    {
        public bool Pass(RuntimeBehavior runtimeBehavior)
        {
            return !runtimeBehavior.Visible;
        }
    }
}
