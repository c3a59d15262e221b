using jalnemex.strategy.army;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.scene.homesite
{
    /// <summary>
    /// Plays the work loop on an army camp while troops live in it, and the idle loop when it is
    /// empty, like the builders' docks beside it.
    /// </summary>
    public class ArmyCampSetMediator : BuildingWorkLoopMediator
    {
        protected override EntityType BuildingType { get { return EntityType.ArmyCamp; } }

        protected override bool KeepsHomeAtWork(UnitRuntimeData unit)
        {
            return true;
        }
    }
}
