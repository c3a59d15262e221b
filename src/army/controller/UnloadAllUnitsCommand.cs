/*
 * Sends UnitUnloadSignal once for each unit record that FillData returns, using the record's ID.
 * The records are first copied into a pooled list, so the loop works over that copy even if
 * listeners change the repository during dispatch.
 */
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.core.commerce;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using core.spriteanimations;
using jalnemex.core.pools;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using strange.extensions.command.impl;

namespace jalnemex.strategy.army.controller
{
	public class UnloadAllUnitsCommand : Command
	{
		[Inject]
		public UnitUnloadSignal UnitUnloadSignal { get; set; }
		
		[Inject]
		public ICrudRepository<UnitRuntimeData> UnitMutableModels { get; set; }
		
		[Inject]
		public IResourceProvider ResourceProvider { get; set; }
		
		public override void Execute()
		{
			var toRemove = ListPool<UnitRuntimeData>.Allocate();
			
			UnitMutableModels.FillData(toRemove);

			foreach (var unitRuntimeData in toRemove)
			{
				UnitUnloadSignal.Dispatch(unitRuntimeData.ID);
			}
			
			// The list returns to the pool only after all dispatches have finished.
			ListPool<UnitRuntimeData>.Free(ref toRemove);
		}
	}
}
