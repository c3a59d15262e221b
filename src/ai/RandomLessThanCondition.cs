namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Passes when the last RANDOMIZE value is below Value.
    /// </summary>
    public class RandomLessThanCondition : IBehaviorCondition
    {
        public float Value { get; set; }

        public bool Pass(RuntimeBehavior runtimeBehavior)
        {
            return runtimeBehavior.RandomValue < Value;
        }
    }
}
