/*
 * Identifies the interface sounds and ambience tracks by name. Members take implicit values from
 * zero upward, so None is 0 and the default of an unset field, and inserting a member shifts every
 * later value.
 */
namespace jalnemex.strategy.sound {
    public enum UISoundType {
        None,
        HomeAmbience,
        SearchForOpponentAmbience,
        CollectWater,
        UpgradeEntity,
        OpenClick,
        BackClick,
        CloseClick,
        CollectGold,
        CollectGraves,
        LogoSound,
        LoadingSound,
        TutorialGuy,
        EntityReposition,
        BuildingReady,
        BoostActivated,
        TroopReady,
        LeagueChanged,
        LevelUp,
        FightingAmbience,
        BuildingDestroyed,
        StarCollected,
        VictorySound,
        DefeatSound,
    }
}
