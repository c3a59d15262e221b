/*
 * Numeric identifiers for data resources: descriptions, models, default models, dialogs, maps,
 * configs and caches. Every member has an explicit value, so numbers stay fixed when members are
 * added or reordered, and the sequence has gaps. Casting an int with no member, such as 9, still
 * compiles and yields an unnamed value, so code converting stored numbers should check it with
 * Enum.IsDefined. No member equals 0, so default(ResourceType) names nothing.
 */
namespace jalnemex.strategy.strings
{
    public enum ResourceType 
    {
        /// <summary>
        /// Members 1 to 8 run consecutively; 9 and 10 have no member, so the list resumes at 11.
        /// </summary>
        CurrencyEntityConversionRateData = 1,
        CurrencyDefaultValues = 2,
        EntityViewModels = 3,
        MapTiles = 4,
        MapTileDescriptions = 5,
        EntityViewDescriptions = 6,
        MapBackgroundModel = 7,
        MapPlacementMask = 8,

        CollectorDescriptions = 11,
        CollectorModels = 12,
        StorageDescriptions = 13,
        StorageModels = 14,
        EntityModels = 15,
        EntityUpgradeDescriptions = 16,
        EntityInfoDescriptions = 17,
        EntityMenuModels = 18,
        ShieldDescriptions = 19,
        ShieldModel = 20,
        CurrencyModels = 21,
        ArmyCampModels = 22,
        ArmyCampDescriptions = 23,
        
        /// <summary>
        /// Value 24 has no member; this ArmyEntityDescription is a different member from
        /// ArmyEntityDescriptions at 73, so pick by value, not by the near-identical name.
        /// </summary>
        ArmyEntityDescription = 25,
        /// <summary>
        /// By name, default counterparts of EntityViewModels (3), EntityModels (15) and
        /// CollectorModels (12).
        /// </summary>
        EntityViewModelsDefault = 26,
        EntityModelsDefault = 27,
        CollectorModelsDefault = 28,
        EntityBoostDescriptions = 29,
        BoostModels = 30,
        TrainingCenterModel = 31,
        TrainingCenterDescription = 32,

        //Camera
        Camera = 33,
        
        //Troops
        ArmyEntityModels = 35,
        
        /// <summary>
        /// Follows ArmyEntityModels at 35; value 34 has no member.
        /// </summary>
        DefaultCameraSettings = 36,
        EntityCountDescriptions = 37,
        StorageModelsDefault = 38,

        EntityDialogDescriptions = 39,
        ArmyModel = 40,
        /// <summary>
        /// Value 41 has no member, so this group starts at 42.
        /// </summary>
        LanguageTypeToTermFilePathMap = 42,
        DefaultLanguagePath = 43,
        TermTypeToTermStringKeyMap = 44,

        /// <summary>
        /// Here and in several later groups a kind has Descriptions, ModelsDefault and Models
        /// members on consecutive values, for example 45, 46 and 47.
        /// </summary>
        ActiveDefenceDescriptions = 45,
        ActiveDefenceModelsDefault = 46,
        ActiveDefenceModels = 47,

        EntityInfoDescriptionPanelViewDescriptions = 48,
        EntityUpgradeDescriptionPanelViewDescriptions = 49,
        EntityInfoStatisticsPanelViewDescriptions = 50,
        EntityUpgradeStatisticsPanelViewDescriptions = 51,
        EntityStatisticViewDescriptions = 52,
        DefenceStatisticViewDescriptions = 53,
        DefenceStatisticsPanelViewDescriptions = 54,
        
        DamageTypeDescriptions = 55,
        TargetTypeDescriptions = 56,
        DefenceDescriptions = 57,
        DefenceModelsDefault = 58,
        DefenceModels = 59,
        
        /// <summary>
        /// Three such triplets back to back: passive 60 to 62, bomb 63 to 65, grave 66 to 68.
        /// </summary>
        PassiveDefenceDescriptions = 60,
        PassiveDefenceModelsDefault = 61,
        PassiveDefenceModels = 62,
        BombDefenceDescriptions = 63,
        BombDefenceModelsDefault = 64,
        BombDefenceModels = 65,
        GraveDefenceDescriptions = 66,
        GraveDefenceModelsDefault = 67,
        GraveDefenceModels = 68,

        /// <summary>
        /// Ground and air variants run in parallel: models at 69 and 70, descriptions at 71 and 72.
        /// </summary>
        ArmyGroundUnitModels = 69,
        ArmyAirUnitModels = 70,
        
        ArmyGroundUnitDescriptions = 71,
        ArmyAirUnitDescriptions = 72,
        ArmyEntityDescriptions = 73,

        ArmyUnitModels = 74,
        ArmyEntityUnlockDescriptions = 75,

        ArmyUnitTimeUpgradeDescriptions = 76,
        ArmyUnitTimeUpgradeModels = 77,

        ArmyUnitStatisticsPanelViewDescriptions = 78,
        ArmyUnitStatisticViewDescriptions = 79,
        
        PreferredTargetTypeDescriptions = 80,
        ArmyEntityPriceDescriptions = 81,

        ArmyEntityMaxLevelDescriptions = 82,
        ArmyLevelModels = 83,

        ArmyResearchModels = 84,
        ArmyLaboratoryModels = 85,
        ArmyUnitGroupViews = 86,
        TimeConversionRates = 87,

        ObstacleDescriptions = 88,
        ObstacleModels = 89,
        ObstacleModelsDefault = 90,

        ConstructModels = 91,
        UpgradeModels = 92,

        EntityConstructionDescriptions = 93,
        BuilderModels = 94,
        BuilderModelsDefault = 95,
        EntityConstructionViewDescriptions = 96,
        /// <summary>
        /// Value 97 has no member, so 96 is followed directly by 98.
        /// </summary>
        UnitEntityDescriptions = 98,
        ArmyCampWalkableTileMap = 99,
        
        EntityWalkableTileMap = 100,
        
        ConstructionDialog = 101,
        ObstacleDialog = 102,
        UpgradeDialog = 103,
        ArmyCampFullDialog = 104,
        
        ArmyLaboratoryDialog = 105,
        
        CollectorDialog = 106,
        ArmyCampTypes = 107,
        CollectorCurrencyTypes = 108,

        StorageDialog = 109,
        StorageCurrency = 110,
        Missions = 111,
        ResourceDescriptions = 112,
        ShieldPurchaseModels = 113,
        ShieldShopDescriptions = 114,
        ShieldInfoDescriptions = 115,
        ShieldPenaltyDescriptions = 116,
        ShieldDefaultModel = 117,
        ShieldAwardDescriptions = 118,
        BattleCache = 119,
        ObstacleAwardDescriptions = 120,
        Battles = 121,

        /// <summary>
        /// DefaultEntityHealthModels puts Default first, unlike the ModelsDefault suffix used
        /// elsewhere, so a search by name needs both orders.
        /// </summary>
        EntityHealthModels = 122,
        EntityHealthDescriptions = 123,
        DefaultEntityHealthModels = 124,
        EntityMaxUpgradeLevelDescriptions = 125,

        EntityLootModels = 126,

        StatisticsModelData = 127,

        TrophiesModelData = 128,
        PlayerProfileModelData = 129,
        ExperienceModelData = 130,

        EntityBoostUnlockDescriptions = 131,
        EntityBorderViewDescriptions = 132,

        DefaultServers = 133,
        AlertDescriptions = 134,

        HttpServerMethodMapping = 135,

        GlobalResourceDescriptions = 136,

        PlayerServerData = 137,
        ApplicationModelData = 138,

        OffenceDescriptions = 139,
        OffenceModelsDefault = 140,
        OffenceModels = 141,
        EntityFenceDescriptions = 142,

        EntityTargetDescriptions = 143,

        EntityFactionModels = 144,

        Leagues = 145,

        ExperienceDescription = 146,
        DestroyedEntityExperienceDescription = 147,

        ProjectileDescriptions = 148,
        ProjectileModelsDefault = 149,
        ProjectileModels = 150,
        LeaguesBonus = 151,
        CurrencyIcons = 152,
        NewEntities = 153,

        UISoundDescriptions = 154,
        CharacterSoundDescriptions = 155,
        SettingsModelData = 156,

        AttackLogs = 157,
        DefenseLogs = 158,
        EntityIcons = 159,

        EntityRubbleViewDescriptions = 160,
        EntityRubbleDescriptions = 161,
        EntityStealthDescriptions = 162,
        CarpetDescriptions = 163,
        StoreDescriptions = 164,

        Tutorial = 165,

        BattleModel = 166,

        /// <summary>
        /// Default models for kinds whose other members sit far earlier: army camp 167, laboratory
        /// 168, training center 169, against 22, 85 and 31.
        /// </summary>
        ArmyCampModelsDefault = 167,
        ArmyLaboratoryModelsDefault = 168,
        TrainingCenterModelsDefault = 169,

        SinglePlayerBattleDescriptions = 170,

        BuildingSoundDescriptions = 171,
        ProjectileSoundDescriptions = 172,

        SinglePlayerBattleModels = 173,

        BuilderConstructionDescription = 174,

        EnemyRaids = 175,

        MatchMakingDescription = 176,

        BattleLog = 177,

        ArmyImageDescriptions = 178,

        /// <summary>
        /// Config members are split: general 179, network 180, editor 190.
        /// </summary>
        ConfigGeneral = 179,
        ConfigNetwork = 180,

        InstantConstructionDescription = 181,
        
        InstantUpgradeDescription = 182,

        Animations = 183,

        LeaguesStarBonus = 184,

        StarBonusModel = 185,
        
        StarBonusDescription = 186,

        Tasks = 187,

        SpeedUpTokenDescriptions = 188,
        
        SpeedUpTokenInventory = 189,

        ConfigEditor = 190,

        ResearchCostDescriptions = 191,

        ResearchImprovmentDescriptions = 192,

        ResearchInfoDescriptions = 193,

        ResearchModels = 194,

        ResearchUnlockDescriptions = 195,

        SpecialOffersCache = 196,
        
        Quests = 197,
        
        Player = 198,
        VipDefaultStatus = 199,
        /// <summary>
        /// The highest value is 200; a new member needs a number above 200 or an unassigned gap,
        /// never a taken value, because C# accepts duplicate values without error and ToString then
        /// returns one name for both.
        /// </summary>
        VipStatusModel = 200,
    }
}
