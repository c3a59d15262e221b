/*
 * Kinds of VIP bonus; None is 0 and the default, FreeFinishSeconds is 8.
 */
namespace jalnemex.strategy.vip {
    
    public enum VipBonusType {
        None,
        TrainingTime,
        ResourceGold,
        ResourceWater,
        ConstructionTime,
        StorageCapacity,
        BuildingCosts,
        BoostEnhance,
        FreeFinishSeconds,
    }
}
