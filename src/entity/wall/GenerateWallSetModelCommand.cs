/*
 * Rebuilds the wall set model from scratch. It clears the view instances, the coordinate map and
 * the placement history, then parses the entity view models of each wall entity type, and finally
 * dispatches WallSetModelGeneratedSignal.
 */
using strange.extensions.command.impl;
using UnityEngine;
using strange.extensions.mediation.api;

namespace jalnemex.strategy.entity.wall
{
    public class GenerateWallSetModelCommand : Command
    {
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
        [Inject]
        public WallSetModel WallSetModel { get; set; }
        [Inject]
        public WallSetModelGeneratedSignal WallSetModelGeneratedSignal { get; set; }

        public override void Execute()
        {
            // Clearing first means that running the command again does not leave entries from an
            // earlier build behind.
            WallSetModel.WallViewInstances.Clear();
            WallSetModel.CoordinatesToID.Clear();
            WallSetModel.PlacementCoordinateHistory.Clear();
            foreach(EntityType type in WallSetModel.EntityTypes)
            {
                WallSetModel.ParseWallViewModels(EntitySetModel.GetEntityViewModelsOfType(type));
            }
            WallSetModelGeneratedSignal.Dispatch();
        }
    }
}
