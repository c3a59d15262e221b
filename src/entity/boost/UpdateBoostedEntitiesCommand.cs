/*
 * Keeps entity states in step with boost records. For each stored boost, an idle entity whose
 * boost has not ended moves to boosting. A boosting entity whose boost has ended moves to idle and
 * has its collector output recalculated. Entities in other states are left alone, and no records
 * are removed here.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.controller;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.boost
{
    public class UpdateBoostedEntitiesCommand : Command
    {
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public BoostService BoostService { get; set; }
        [Inject] public ExecuteEntityStateTransitionSignal ExecuteEntityStateTransitionSignal { get; set; }
        [Inject] public CalculateCollectorProducedAmountSignal CalculateCollectorProducedAmountSignal { get; set; }
        [Inject] public IComponentRepository<PlayerProductionBoost, int> PlayerProductionBoosts { get; set; }

        public override void Execute()
        {
            bool hasBoostEnded = false;

            // Count() is read again on each pass, and records are only read, never removed, so the
            // index walk covers every record.
            for (int i = 0; i < PlayerProductionBoosts.Count(); i++)
            {
                var playerProductionBoost = PlayerProductionBoosts[i];
                int id = playerProductionBoost.EntityID;
                EntityMutableModel entity = EntitySetModel.GetEntityModelByID(id);
                var boostDescription = BoostService.GetEntityBoostDescription(entity.Type);
                System.DateTime boostEnd = playerProductionBoost.GetBoostEndTime(boostDescription.TimeDuration);

                switch (entity.EntityState)
                {
                    case EntityStateType.Idle:
                        // This check is strict while the boosting check below uses <=, so at
                        // exactly the end time an idle entity stays idle and a boosting one ends.
                        if (boostEnd > System.DateTime.Now)
                        {
                            ExecuteEntityStateTransitionSignal.Dispatch(id, EntityCommandType.ToBoosting);
                        }
                        break;
                    case EntityStateType.Boosting:
                        if (boostEnd <= System.DateTime.Now)
                        {
                            ExecuteEntityStateTransitionSignal.Dispatch(id, EntityCommandType.ToIdle);
                            CalculateCollectorProducedAmountSignal.Dispatch(id);
                            hasBoostEnded = true;
                        }
                        break;
                }
            }
        }
    }

    public class UpdateBoostedEntitiesSignal : Signal { }
}
