/*
 * A single pass-or-fail check run against a RuntimeBehavior.
 */
namespace jalnemex.strategy.ai
{
    
    public interface IBehaviorCondition
    {
        bool Pass(RuntimeBehavior runtimeBehavior);
    }
}
