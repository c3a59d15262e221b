/*
 * Gives every game entity kind a fixed int code, plus an interface for objects that report their
 * kind.
 */
using jalnemex.strategy.services;

namespace jalnemex.strategy.entity
{
    /*
     * Represents all game entities
     */

    public enum EntityType
	{
		None = 0,
		
		#region Building/Head Quarters
        /// <summary>
        /// Codes are grouped by their leading digits: 10xxx Building/Head Quarters, 20xxx
        /// Building/Quarry, 30xxx Building/Court yard, 40xxx Building/Dragon, 50xxx Obstacle, 60xxx
        /// and 70xxx Army/Troperes, 90xxx and above Projectiles, and Tumbstone stands alone at
        /// 100010.
        /// </summary>
        Headquarters = 10100,
		#endregion

		#region Building/Quarry
		
		BuildersDock = 20100,
			
		WaterPump = 20200,
	
		WaterStorage = 20300,
	
		GoldMine = 20400,
	
		GoldStorage = 20500,

        AllianceHome = 20600,
        #endregion

        #region Building/Court yard
        ArmyCamp = 30100,

        TrainingCenter = 30200,
        
        ArmyLaboratory = 30300,

        #endregion

        #region Building/Dragon
        
        Turret = 40100,
			
		SniperTower = 40200,
			 
		Wall = 40300,
			
		MineLauncher = 40400,
			
		OilTrap = 40500,
			
		AirDefence = 40600,
			
		GraveTrap = 40700,
			
		FlameThrower = 40800,
			
		SparkCloud = 40900,
			
		/// <summary>
		/// NapalmTrap skips from 40900 to 41100, so no member has 41000, and none has 41400 or
		/// 41500 before RocketLauncher at 41600.
		/// </summary>
		NapalmTrap = 41100,
			
		TeslaTower = 41200,
			
		TeslaCloud = 41300,
		
		RocketLauncher = 41600,

        #endregion
        #region Obstacle
        Airplane = 50200,
			
		Car = 50300,
			
		Junk = 50400,
			
		Log = 50500,
		
		Rock1 = 50600,
			
		Rock2 = 50700,
		
		Rock3 = 50800,
			
		Rock4 = 50900,
			
		Rock5 = 51000,
			
		Stump1 = 51100,
			
		Stump2 = 51200,
			
		Tires = 51300,
			
		Tree1 = 51400,

        Tree2 = 51500,
			
		Altar = 51600,
			
		Bomb = 51700,
			
		Bones1 = 51800,
			
		Bones2 = 51900,
			
		Bones3 = 52000,
			
		Egg = 52100,
			
		Rock6 = 52200,

		#endregion Obstacle
		
		#region Army/Troperes
        
        Gunner = 60100,
			
		Sniper = 60200,
		
		Goliath = 60300,
			
		Thief = 60400,
			
		Bomber = 60500,
			
		FlameThrowerUnit = 60600,
			
		RocketLauncherUnit = 60700,

        Aviator = 60800,

        AirBomber = 60900,

        Villager = 70100,
			
		BuilderUnit = 70200,
        #endregion

        #region Projectiles

        /**
            Projectiles numbering should always start with TurretShot = 90100,
        */

		TurretShot	  				= 90100,

		SniperTowerShot				= 90200,
			
		Mine		  				= 90300,
			
		AirShot		  				= 90400,
			
		Fireball					= 90500,
			
		Rocket		  				= 90600,
			
		OilExplosion  				= 90700,
			
		GraveExplosion				= 90800,
			
		SparkExplosion				= 90900,
			
		NapalmExplosion				= 91000,
			
		Lightning					= 91100,
			
		LightningCloud				= 91200,
			
		GunnerShot					= 91300,
			
		SniperShot					= 91400,

		GoliathHit					= 91500,

		ThiefHit					= 91600,
			
		BomberExplosion				= 91700,
        
        /// <summary>
        /// The unit projectile codes are spaced unevenly (92100, 92500, 93100, 94100, 94120), so a
        /// code cannot be worked out from its position in the list.
        /// </summary>
        AviatorShot                 = 92100,
			
		AirBomberExplosion          = 92500,
			
		FlameThrowerUnitHit			= 93100,
			
		RocketLauncherUnitHit		= 94100,
			
		MineLauncherShot			= 94120,

		#endregion
		
	
		/// <summary>
		/// Tumbstone is the only six-digit code and sits outside every region.
		/// </summary>
		Tumbstone = 100010
	}

	/// <summary>
	/// Lets any object expose its EntityType through a read-only Type property.
	/// </summary>
	public interface ITypeable {
		EntityType Type {get;}
	}
}
