/*
 * Build task that reads a building type and an optional target count from its data. While
 * registered it publishes that type on Context.Tutorial.NeedEntityType and resets it to None on
 * Unregister. It completes when enough instances of the type are Idle, as checked on each
 * construction event.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.missions
{
	public class BuildBuildingTask : Task
	{

		private EntityType _buildingType;
		/// <summary>
		/// Defaults to 1 when the data has no "count" key.
		/// </summary>
		private int _count = 1;

		public BuildBuildingTask()
		{
		}

		public override void Setup()
		{
			string entityType = _data["entityType"].ToString();
			_buildingType = (EntityType) System.Enum.Parse(typeof(EntityType), entityType);

			if (_data.Keys.Contains("count"))
			{
				// int.Parse throws if the value is not plain integer text.
				_count = int.Parse(_data["count"].ToString());
			}
			else
			{
				_count = 1;
			}
		}

		public override void Register()
		{
			Context.Tutorial.NeedEntityType = _buildingType;
			Context.EntityConstructedSignal.AddListener(HandleEntityConstructed);
		}

		public override void Unregister()
		{
			Context.Tutorial.NeedEntityType = EntityType.None;
			Context.EntityConstructedSignal.RemoveListener(HandleEntityConstructed);
		}

		public override bool IsCompleted()
		{
			return EnoughBuildings();
		}

		public override bool InProgress()
		{
			// Counts instances in every state, so this can be true before IsCompleted is. Example:
			// count 2, two placed and one still building gives InProgress true and IsCompleted
			// false.
			int instanceCount = Context.EntitySetModel.GetEntityInstanceCount(_buildingType);

			return instanceCount == _count;
		}

		private bool EnoughBuildings()
		{
			// Only Idle instances count as finished buildings.
			int finished = Context.EntitySetModel.GetEntityInstanceCount(_buildingType, EntityStateType.Idle);
			return finished >= _count;
		}

		private void HandleEntityConstructed(int entityId)
		{
			EntityMutableModel model = Context.EntitySetModel.GetEntityModelByID(entityId);

			// Constructions of other entity types are ignored.
			if (model.Type == _buildingType && IsCompleted() && EnoughBuildings())
			{
				OnDone(this);
			}
		}
	}
}
