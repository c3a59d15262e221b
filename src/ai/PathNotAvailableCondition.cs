namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Passes when the last pathfinding left no path.
    /// </summary>
    public class PathNotAvailableCondition : IBehaviorCondition
    {
        public bool Pass(RuntimeBehavior runtimeBehavior)
        {
            return runtimeBehavior.Path.Count == 0;
        }
    }
}
