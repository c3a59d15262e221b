namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Passes while the builder holds a contract.
    /// </summary>
    public class HaveContractCondition : IBehaviorCondition
    {
        public bool Pass(RuntimeBehavior runtimeBehavior)
        {
            return runtimeBehavior.HaveContract;
        }
    }
}
