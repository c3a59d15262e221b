/*
 * The base command looks up the entity by the injected ID and calls the subclass's AddWall only
 * when that entity is a wall. The homesite version records the wall's coordinates in a history
 * that keeps the two most recent entries, then starts buying another wall.
 */
using strange.extensions.command.impl;
using UnityEngine;

using jalnemex.strategy.core;
using jalnemex.strategy.entity.wall;

using jalnemex.strategy.purchases.controller;

namespace jalnemex.strategy.entity.defence
{

    /// <summary>
    /// Command that begins placing another wall after the given wall entity.
    /// </summary>
    public abstract class PlaceAnotherWallCommand : Command
    {
        [Inject]
        public EntitySetModel entitySetModel { get; set; }

        [Inject]
        public int entityID { get; set; }

        [Inject]
        public WallSetModel WallSetModel { get; set; }

        public override void Execute()
        {
            Debug.Log("PlaceAnotherWallCommand::Execute" + entityID);
            // The ID must name an existing entity, because the result is used without a null
            // check.
            EntityType type = entitySetModel.GetEntityModelByID(entityID).Type;
            if(type == EntityType.Wall)
            {
                AddWall();
            }
        }

        public abstract void AddWall();
    }

    public class HomesitePlaceAnotherWallCommand : PlaceAnotherWallCommand
    {
        [Inject]
        public BeginEntityPurchaseSignal beginEntityPurchaseSignal { get; set; }

        public override void AddWall()
        {
            EntityMutableModel model = entitySetModel.GetEntityModelByID(entityID);
            WallSetModel.PlacementCoordinateHistory.Add(model.Coordinates);
            // The history keeps only the latest two: [a,b] plus c becomes [a,b,c], then [b,c]
            // after the oldest is removed.
            if(WallSetModel.PlacementCoordinateHistory.Count > 2)
            {
                WallSetModel.PlacementCoordinateHistory.RemoveAt(0);
            }
            beginEntityPurchaseSignal.Dispatch(EntityType.Wall);
        }
    }
}
