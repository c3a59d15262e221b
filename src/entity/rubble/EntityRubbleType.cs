/*
 * Kinds of rubble left by entities: named buildings, generic sizes, walls, traps, an alliance home
 * and tombstones.
 */
namespace jalnemex.strategy.entity.rubble
{
    public enum EntityRubbleType
    {
        None,
        Headquarters,
        Generic2x2,
        WaterStorage,
        GoldStorage,
        Generic3x3,
        ArmyCamp,
        Generic4x4,
        /// <summary>
        /// Ten numbered wall variants, Wall0 through Wall9, with consecutive values.
        /// </summary>
        Wall0,
        Wall1,
        Wall2,
        Wall3,
        Wall4,
        Wall5,
        Wall6,
        Wall7,
        Wall8,
        Wall9,

        OilTrap,
        NapalmTrap,
        
        AllianceHome,
        ElixirTombstone,
        DarkElixirTombstone
    }
}
