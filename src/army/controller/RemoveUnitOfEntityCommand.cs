/*
 * Picks one random UnitRuntimeData whose MutableEntityID equals the injected EntityID and
 * dispatches UnitRemoveSignal with that unit's ID. If no unit is picked, the command fails.
 */
namespace jalnemex.strategy.army.controller
{
    using System.Linq;
    using jalnemex.core.extensions;
    using jalnemex.core.repositories;
    using strange.extensions.command.impl;

    public class RemoveUnitOfEntityCommand : Command
    {

        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitMutableModels { get; set; }

        [Inject]
        public UnitRemoveSignal UnitRemoveSignal { get; set; }

        public override void Execute()
        {
            // Matches on MutableEntityID, the shared per-type link, not on the unit's own ID. The
            // list is materialised so that GetRandom picks from a fixed snapshot.
            var relatedUnitData = UnitMutableModels.Items().Where(x => x.MutableEntityID == EntityID).ToList();

            var worker = relatedUnitData.GetRandom();

            if (worker == null)
            {
                // Marks the command as failed instead of dispatching a removal.
                Fail();
            }
            else
            {
                UnitRemoveSignal.Dispatch(worker.ID);
            }

        }
    }
}
