using jalnemex.strategy.army;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.scene.homesite
{
    /// <summary>
    /// Plays the work loop on a builders' dock while a builder living there holds a contract, and
    /// the idle loop otherwise.
    /// </summary>
    public class BuildersDocksSetMediator : BuildingWorkLoopMediator
    {
        protected override EntityType BuildingType { get { return EntityType.BuildersDock; } }

        protected override bool KeepsHomeAtWork(UnitRuntimeData unit)
        {
            return unit.HasContract;
        }
    }
}
