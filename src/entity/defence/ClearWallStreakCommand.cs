/*
 * Empties WallSetModel's placement coordinate history, the same list
 * HomesitePlaceAnotherWallCommand appends to and trims.
 */
using jalnemex.strategy.entity.wall;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.defence
{
    public class ClearWallStreakCommand : Command
    {
        [Inject]
        public WallSetModel wallSetModel { get; set; }

        public override void Execute()
        {
            Debug.Log("ClearWallStreakCommand::Execute");
            wallSetModel.PlacementCoordinateHistory.Clear();
        }
    }
}
