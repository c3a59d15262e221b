namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Passes when the last RANDOMIZE value is Value or above.
    /// </summary>
    public class RandomMoreThanEqualsCondition : IBehaviorCondition
    {
        public float Value { get; set; }

        public bool Pass(RuntimeBehavior runtimeBehavior)
        {
            return runtimeBehavior.RandomValue >= Value;
        }
    }
}
