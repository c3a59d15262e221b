/*
 * Completes construction of the building whose ID is injected; unknown IDs are ignored. Otherwise
 * the building is given its homesite behaviour, moved to the idle state, announced through
 * EntityConstructedSignal and marked with the building-ready sound. The idle transition is
 * dispatched before the constructed signal.
 */
#region

using jalnemex.strategy.ai;
using strange.extensions.command.impl;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.core;
using jalnemex.strategy.core.commerce;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using UnityEngine.SceneManagement;
using strange.extensions.signal.impl;

#endregion

namespace jalnemex.strategy.entity.construction
{
    public class ConstructEntityCommand : Command
    {
        #region QUICK ACCESS INHERITED METHODS

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityConstructedSignal EntityConstructedSignal { get; set; }

        [Inject]
        public ExecuteEntityStateTransitionSignal ExecuteEntityStateTransitionSignal { get; set; }

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public BehaviorController BehaviorController { get; set; }

        #endregion

        public override void Execute()
        {
            var entity = EntitySetModel.GetEntityModelByID(EntityID);

            if (entity == null)
            {
                return;
            }

            var gameEntity = GameEntity.Building(EntityID);
            // Behaviour is assigned through a building GameEntity built from the same ID, before
            // any signal fires.
            BehaviorController.AssignHomesiteBehavior(gameEntity);

            ExecuteEntityStateTransitionSignal.Dispatch(entity.ID, EntityCommandType.ToIdle);
            EntityConstructedSignal.Dispatch(entity.ID);
            PlaySoundTypeSignal.Dispatch(UISoundType.BuildingReady);
        }
    }
}
