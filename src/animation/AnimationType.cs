/*
 * Animation kinds with fixed int values, and None is -1, so the default value 0 is CollectGem
 * rather than None.
 */
namespace jalnemex.strategy.animation
{
    public enum AnimationType
    {
        None = -1,
        CollectGem = 0,
        CollectGold = 1,
        CollectGoldBattle = 2,
        CollectWater = 3,
        CollectWaterBattle = 4,
        /// <summary>
        /// The values jump from 5 to 8 here, so no member has 6 or 7.
        /// </summary>
        ConstructionBoost = 5,
        UnitPlaced = 8,
        UnitDied = 9,
        WallBlast = 10,
        /// <summary>
        /// The blast, completion, upgrade and boost kinds come in variants named by grid size, such
        /// as 2x2 through 5x5.
        /// </summary>
        BuildingBlast2x2 = 11,
        BuildingBlast3x3 = 12,
        BuildingBlast4x4 = 13,
        BuildingBlast5x5 = 14,
        TargetAcquired = 15,
        ConstructionComplete1x1 = 16,
        ConstructionComplete2x2 = 17,
        ConstructionComplete3x3 = 18,
        ConstructionComplete4x4 = 19,
        ConstructionComplete5x5 = 20,
        ConstructionUpgrade2x2 = 21,
        ConstructionUpgrade3x3 = 22,
        ConstructionUpgrade4x4 = 23,
        ConstructionUpgradeArmyCamp = 24,
        ConstructionUpgradeHQ = 25,
        BomberBlast = 26,
        VipBoost2x2 = 27,
        VipBoost3x3 = 28,
        BuildingBlastCamp = 29,
    }
}
