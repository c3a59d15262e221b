/*
 * Drops the wall view record for the injected entity ID from the wall set model; an ID without a
 * wall view changes nothing beyond the log line.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using jalnemex.strategy.entity.wall;
using UnityEngine;

namespace jalnemex.strategy.entity
{
	public class RemoveEntityViewComponentsCommand : Command
	{
		[Inject]
		public WallSetModel wallSetModel{ get; set; }

		[Inject]
		public int entityID{ get; set; }

		public override void Execute ()
		{
			Debug.Log ("RemoveEntityViewComponentsCommand");

			if (wallSetModel.WallViewInstances.ContainsKey (entityID)) {
				Debug.Log ("Removing " + wallSetModel.WallViewInstances [entityID]);

				wallSetModel.RemoveWallView (entityID);
			}
		}
	}
}
