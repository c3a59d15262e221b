using System.Collections.Generic;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.scene.battlesite
{
	/// <summary>
	/// The running battle: the opponent, the trophies at stake, the player's resources when it began,
	/// and what the attack has won so far (loot, stars, trophies, experience, damage).
	/// </summary>
	public class BattleModel
	{
		/// <summary>
		/// Building types whose destruction the battle's damage counts; the camera frames these too.
		/// </summary>
		public HashSet<EntityType> DamageBuildings = new HashSet<EntityType>()
		{
			EntityType.Headquarters,
			EntityType.BuildersDock,
			EntityType.WaterPump,
			EntityType.WaterStorage,
			EntityType.GoldMine,
			EntityType.GoldStorage,
			EntityType.AllianceHome,
			EntityType.ArmyCamp,
			EntityType.TrainingCenter,
			EntityType.ArmyLaboratory,
			EntityType.Turret,
			EntityType.SniperTower,
			EntityType.MineLauncher,
			EntityType.AirDefence,
			EntityType.FlameThrower,
			EntityType.TeslaTower,
			EntityType.RocketLauncher
		};

		public string Id;
		public string Name;

		public List<CurrencyType> CurrencyTypes = new List<CurrencyType>();
		public Dictionary<CurrencyType, int> BaseResources = new Dictionary<CurrencyType, int>();
		public Dictionary<CurrencyType, int> ResourceMaximums = new Dictionary<CurrencyType, int>();
		public Dictionary<CurrencyType, int> EarnedResources = new Dictionary<CurrencyType, int>();

		public int CupMaximum;
		public int CupPenalty;
		public int EarnedCups;

		public int EarnedStars;
		public bool Victory;
		public bool HeadquartersDestroyed;

		/// <summary>
		/// The destroyed fraction of DamageBuildings, from 0 to 1.
		/// </summary>
		public float DestroyedBuildingPercentage;

		public int EarnedExperience;
		public bool IsMultiplayerBattle;

		/// <summary>
		/// How many opponent bases have been loaded into this battle site.
		/// </summary>
		public int LoadCount;
	}
}
