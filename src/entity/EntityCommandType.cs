/*
 * Command values that match EntityStateType: ToBuilding is 4, ToUpgrading is 5 and ToBoosting is
 * 6.
 */
namespace jalnemex.strategy.entity
{
    public enum EntityCommandType
    {
        None,
        ToIdle,
        ToBuilding = 4,
        ToUpgrading,
        ToBoosting
    }
}
