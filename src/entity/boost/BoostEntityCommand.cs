/*
 * Starts production boosts for a list of entity IDs. For each ID with an existing entity and a
 * boost config, it creates a boost record stamped with the local time, as long as the entity has
 * no record or its last boost has ended. Each new boost clears the boost selection and moves the
 * entity to boosting. It then dispatches boosted, sound, telemetry and save notifications.
 */
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.sound;
using jalnemex.strategy.telemetry;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.entity.boost
{
    public class BoostEntityCommand : Command 
    {
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public BoostService BoostService { get; set; }
        [Inject] public ExecuteEntityStateTransitionSignal ExecuteEntityStateTransitionSignal { get; set; }
        [Inject] public List<int> EntitiesID { get; set; }
        [Inject] public EntityBoostedSignal EntityBoostedSignal { get; set; }
        [Inject] public SaveEntitySetModelSignal SaveEntitySetModelSignal { get; set; }
        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
        [Inject] public CollectorSetModel CollectorSetModel { get; set; }
        [Inject] public Telemetry Telemetry { get; set; }

        public override void Execute()
        {
            Debug.Log("BoostEntityCommand");
            foreach (int entityID in EntitiesID)
            {
                var entity = EntitySetModel.GetEntityModelByID(entityID);
                if (entity != null)
                {
                    var boostDescription = BoostService.GetEntityBoostDescription(entity.Type);
                    if (boostDescription != null)
                    {
                        float boostTime = boostDescription.TimeDuration;

                        // Check out entity time
                        PlayerProductionBoost playerProductionBoostModel = BoostService.GetRecentBoostModelByID(entityID);
                        // A boost that is still running is left alone, so repeating the command
                        // for the same entity doesn't restart or extend it.
                        if (playerProductionBoostModel == null || System.DateTime.Now > playerProductionBoostModel.GetBoostEndTime(boostTime))
                        {
                            playerProductionBoostModel = new PlayerProductionBoost();
                            playerProductionBoostModel.EntityID = entityID;
                            // DateTime.Now is local time, which matches the DateTime.Now
                            // comparisons in the other boost commands.
                            playerProductionBoostModel.BoostStartTimestamp = System.DateTime.Now;

                            BoostService.AddEntityBoost(playerProductionBoostModel);
                            // -1 marks that no entity is selected for boost.
                            BoostService.SelectedForBoost = -1;

                            ExecuteEntityStateTransitionSignal.Dispatch(entityID, EntityCommandType.ToBoosting);

                            EntityBoostedSignal.Dispatch(entityID);
                            PlaySoundTypeSignal.Dispatch(UISoundType.BoostActivated);
                            Telemetry.EventBoostTroops();
                            // Saving runs once per boosted entity, not once after the loop.
                            SaveEntitySetModelSignal.Dispatch();
                        }
                    }
                }
            }
        }
    }

    public class BoostEntitySignal : Signal<List<int>> { }
}
