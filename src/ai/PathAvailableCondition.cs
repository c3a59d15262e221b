namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Passes when the last pathfinding left a path to walk.
    /// </summary>
    public class PathAvailableCondition : IBehaviorCondition
    {
        public bool Pass(RuntimeBehavior runtimeBehavior)
        {
            return runtimeBehavior.Path.Count > 0;
        }
    }
}
