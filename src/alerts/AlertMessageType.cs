/*
 * Alert message kinds numbered 0 through 21 in declaration order, with StaticText set apart at
 * 999.
 */
namespace jalnemex.strategy.alerts {

    public enum AlertMessageType{
        None,
        BoostUnlock,
        BoostUnlockAll,
        TrapRearm,
        UpgradeTo,
        ShieldLocked,
        ShieldNotAvailable,
        AllBuildingsBuilt,
        UpgradeHeadquartersToLvl,
        CantDeployTroopsInRed,
        SelectDifferentUnit,
        AllForcesDeployed,
        StorageFull,
        QueueFull,
        NameChangeLimitReached,
        NameChangeAvailableAtHQLevel5,
        StorageLimitExceeded,
        UpgradeHeadquarters,
        ConstructionCompleted,
        UpgradeCompleted,
        ResearchCompleted,
        TrainingCenterRequired,

        /// <summary>
        /// The explicit 999 keeps StaticText fixed when members are added above it, and a new
        /// member placed after TrainingCenterRequired would take 22.
        /// </summary>
        StaticText = 999
    }  

}
