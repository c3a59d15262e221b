/*
 * States of the builders dock: none, idle or working.
 */
namespace jalnemex.strategy.entity.builder
{
    public enum BuildersDockStateType
    {
        None,
        Idle,
        Working
    }
}
