/*
 * Building is pinned at 4, so Upgrading, Boosting and Dead follow as 5, 6 and 7.
 */
namespace jalnemex.strategy.entity
{

    public enum EntityStateType
    {
        None,
        Idle,
        Building = 4,
        Upgrading,
        Boosting,
        Dead
    }
}
