/*
 * Dispatches the unit-load signal once for each unit in the repository, passing its ID, so every
 * stored unit gets loaded; an empty repository dispatches nothing.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.army.controller
{
    public class LoadHomebaseUnitsCommand : Command
    {
		[Inject]
		public ICrudRepository<UnitRuntimeData> UnitMutableModel{ get; set; }

		[Inject]
		public UnitLoadSignal UnitLoadSignal{ get; set; }

        public override void Execute()
        {
			foreach (UnitRuntimeData unit in this.UnitMutableModel.Items())
            {
				int unitId = unit.ID;
				this.UnitLoadSignal.Dispatch(unitId);
            }
        }
    }
}
