namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Passes while the builder holds no contract.
    /// </summary>
    public class NoContractCondition : IBehaviorCondition
    {
        public bool Pass(RuntimeBehavior runtimeBehavior)
        {
            return !runtimeBehavior.HaveContract;
        }
    }
}
