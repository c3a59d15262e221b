namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Passes while the entity is visible.
    /// </summary>
    public class VisibleCondition : IBehaviorCondition
    {
        public bool Pass(RuntimeBehavior runtimeBehavior)
        {
            return runtimeBehavior.Visible;
        }
    }
}
