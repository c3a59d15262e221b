/*
 * Saves every obstacle model by serializing ObstacleSetModel.Instances into one string and writing
 * it to the ObstacleModels resource. Save is public, so the write can run without going through
 * Execute.
 */
using jalnemex.strategy.serialization;
using jalnemex.strategy.services;
using jalnemex.strategy.http;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.obstacle
{
	public class SaveObstacleSetModelCommand : Command
	{
		#region Injections

		[Inject]
		public ResourceSaverService ResourceSaverService { get; set; }

		[Inject]
		public ObstacleMutableSetModelSerializer ObstacleMutableSetModelSerializer { get; set; }

		[Inject]
		public ObstacleSetModel ObstacleSetModel { get; set; }


		#endregion Injections

		public override void Execute()
		{
			Save();
		}

		public void Save()
		{
			string dataString = ObstacleMutableSetModelSerializer.Serialize(this.ObstacleSetModel.Instances);
			ResourceSaverService.SaverFileString(ResourceType.ObstacleModels, dataString);
		}
    }
}
