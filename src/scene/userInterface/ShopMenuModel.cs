/*
 * Holds fixed shop layout data: which entity types appear under each shop category and which
 * background image path each category uses. Initialize builds both dictionaries from scratch, and
 * Reload simply repeats it. The getters return null for a category with no entry, and they need
 * Initialize to have run first.
 */
using System.Collections.Generic;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.scene.userInterface
{
    public class ShopMenuModel
    {
		public Dictionary<ShopCategory, List<EntityType>> EntitiesByCategory;
	    public Dictionary<ShopCategory, string> BackgroundPaths;

        public ShopMenuModel()
        {
        }

		public void Initialize()
		{
			EntitiesByCategory = new Dictionary<ShopCategory, List<EntityType>>();

			// Shield has a background path but no entity list, so GetCategoryEntities returns null
			// for Shield while GetCategoryBackground returns its path.
			BackgroundPaths = new Dictionary<ShopCategory, string>()
			{
				{ ShopCategory.Army, "images/userInterface/ShopBackgrounds/ShopBackground_Red" },
				{ ShopCategory.Defences, "images/userInterface/ShopBackgrounds/ShopBackground_Green" },
				{ ShopCategory.Resources, "images/userInterface/ShopBackgrounds/ShopBackground_Blue" },
				{ ShopCategory.Shield, "images/userInterface/ShopBackgrounds/ShopBackground_Purple" },
			};

			var resourceBuildings = new List<EntityType>{
				EntityType.BuildersDock,
				EntityType.GoldMine,
				EntityType.GoldStorage,
				EntityType.WaterPump,
				EntityType.WaterStorage,
			};	
		    EntitiesByCategory.Add(ShopCategory.Resources, resourceBuildings);


			var armyBuildings = new List<EntityType>{
				EntityType.ArmyCamp,
				EntityType.TrainingCenter,
				EntityType.ArmyLaboratory,
			};	
			
			EntitiesByCategory.Add(ShopCategory.Army, armyBuildings);

			var defenceBuildings = new List<EntityType>{
				EntityType.Turret,
				EntityType.SniperTower,
				EntityType.Wall,
				EntityType.OilTrap,
				EntityType.MineLauncher,
				EntityType.GraveTrap,
				EntityType.FlameThrower,
				EntityType.SparkCloud,
				EntityType.AirDefence,
				EntityType.NapalmTrap,
				EntityType.TeslaTower,
				EntityType.TeslaCloud,
				EntityType.RocketLauncher,
			};

			EntitiesByCategory.Add(ShopCategory.Defences,defenceBuildings);
		}

		/// <summary>
		/// Reload replaces both dictionaries with new instances, so references taken earlier keep
		/// the old contents.
		/// </summary>
		public void Reload()
		{
			Initialize();
		}

		/// <summary>
		/// Returns the stored list itself, so a caller that changes it changes the model until the
		/// next Initialize.
		/// </summary>
		public List<EntityType> GetCategoryEntities(ShopCategory shopCategory)
		{
			if(EntitiesByCategory.ContainsKey(shopCategory))
				return EntitiesByCategory[shopCategory];
			return null;
		}
		
        public string GetCategoryBackground(ShopCategory shopCategory)
        {
            if(BackgroundPaths.ContainsKey(shopCategory))
                return BackgroundPaths[shopCategory];
            return null;
        }
    }
}
