/*
 * Commands that move the user interface between screens and popups. Many screens use a group of
 * To, Open and Close values; others have only some of them. Values are set by hand, so a new entry
 * needs a number that no other entry uses.
 */
namespace jalnemex.strategy.scene.userInterface
{
    public enum UserInterfaceCommandType
    {
        /// <summary>
        /// None, Back and Close take the implicit values 0, 1 and 2.
        /// </summary>
        None,

        Back,
        Close,

        ToMenu = 10,
        ToHome = 20,

        /// <summary>
        /// Shop groups step by ten, with To ending in 0, Open in 1 and Close in 2; for example,
        /// ToShopArmy is 40, OpenShopArmy 41 and CloseShopArmy 42.
        /// </summary>
        ToShopMenu = 30,
        OpenShopMenu = 31,
        CloseShopMenu = 32,

        ToShopArmy = 40,
        OpenShopArmy = 41,
        CloseShopArmy = 42,

        ToShopDefence = 50,
        OpenShopDefence = 51,
        CloseShopDefence = 52,

        ToShopResource = 60,
        OpenShopResource = 61,
        CloseShopResource = 62,

        ToShopDecoration = 70,
        OpenShopDecoration = 71,
        CloseShopDecoration = 72,

        ToShopShield = 80,
        OpenShopShield = 81,
        CloseShopShield = 82,

        ToShopCurrency = 90,
        OpenShopCurrency = 91,
        CloseShopCurrency = 92,
       
	    ToInsufficientFunds = 100,
	    OpenInsufficientFunds = 101,
	    CloseInsufficientFunds = 102,


        /// <summary>
        /// Entity groups step by a hundred and use the same To, Open and Close offsets of 0, 1 and
        /// 2.
        /// </summary>
        ToEntityMenu = 200,
        OpenEntityMenu = 201,
        CloseEntityMenu = 202,

        ToEntityInfo = 300,
        OpenEntityInfo = 301,
        CloseEntityInfo = 302,

        ToEntityUpgrade = 400,
        OpenEntityUpgrade = 401,
        CloseEntityUpgrade = 402,

        ToEntityBoost = 500,
        OpenEntityBoost = 501,
        CloseEntityBoost = 502,

        ToEntityBoostAll = 600,
        OpenEntityBoostAll = 601,
        CloseEntityBoostAll = 602,

        /// <summary>
        /// From here the values run one after another, starting at 603, with no fixed offsets.
        /// </summary>
        OpenTrainingCenterArmy = 603,
        CloseTrainingCenterArmy = 604,

        OpenTrainingCenterTrainTroops = 605,
        CloseTrainingCenterTrainTroops = 606,

        OpenArmyEntityInfo = 607,
        CloseArmyEntityInfo = 608,

        OpenArmyEntityUpgrade = 609,
        CloseArmyEntityUpgrade = 610,

        ToArmyResearch = 611,
        OpenArmyResearch = 612,
        CloseArmyResearch = 613,

        ToCancelObstacleRemoval = 614,
        OpenCancelObstacleRemoval = 615,
        CloseCancelObstacleRemoval = 616,

        /// <summary>
        /// The values jump to 801 here, and the 900s also run one after another.
        /// </summary>
        OpenBuildersBusy = 801,
        CloseBuildersBusy = 802,

        ToEntityStopUpgrading = 901,
        OpenEntityStopUpgrading = 902,
        CloseEntityStopUpgrading = 903,

        /// <summary>
        /// Some screens have no Open value; battle selection, for example, has only To and Close.
        /// </summary>
        ToBattleSelection = 904,
        CloseBattleSelection = 905,

        ToBattle = 906,
        CloseBattle = 907,

        ToShieldInfo = 911,
        OpenShieldInfo = 912,
        CloseShieldInfo = 913,

        ToBattleEnd = 914,
        CloseBattleEnd = 915,

        ToBattleDefenceResult = 916,
        CloseBattleDefenceResult = 917,

        ToSettings = 918,
        CloseSettings = 919,

        ToProfile = 920,
        CloseProfile = 921,

        OpenShieldActive = 922,
        CloseShieldActive = 923,

        ToDefenceLog = 924,
        CloseDefenceLog = 925,

        ToAttackLog = 926,
        CloseAttackLog = 927,

        ToMyLeague = 928,
        CloseMyLeague = 929,

        ToTopAlliances = 930,
        CloseTopAlliances = 931,

        ToTopPlayers = 932,
        CloseTopPlayers = 933,

        ToLayoutEdit = 934,
        CloseLayoutEdit = 935,

        ToCharacterDialog = 936,
        CloseCharacterDialog = 937,

        ToSinglePlayerBattle = 938,
        CloseSinglePlayerBattle = 939,

        ToSinglePlayerBattleEnd = 940,
        CloseSinglePlayerBattleEnd = 941,

        OpenPlayerName = 942,
        ClosePlayerName = 943,

        ToTutorialHome = 944,
        CloseTutorialHome = 945,

        ToEnemyRaid = 946,
        CloseEnemyRaid = 947,

        ToSceneLoading = 948,
        OpenSceneLoading = 949,
        CloseSceneLoading = 950,

        ToReload = 951,
        CloseReload = 952,

        ToSurrender = 953,
        CloseSurrender = 954,

        ToConnectionLost = 955,
        CloseConnectionLost = 956,

        ToWallRowUpgrade = 957,
        OpenWallRowUpgrade = 958,
        CloseWallRowUpgrade = 959,

        /// <summary>
        /// Numbers 960 to 962 are unused, since WallRowUpgrade ends at 959 and StarBonus starts at
        /// 963.
        /// </summary>
        ToStarBonus = 963,
        OpenStarBonus = 964,
        CloseStarBonus = 965,

        ToSpeedUpTokenInventory = 966,
        OpenSpeedUpTokenInventory = 967,
        CloseSpeedUpTokenInventory = 968,

        /// <summary>
        /// Numbers 969 to 971 are unused before this group.
        /// </summary>
        OpenResearchLaboratory = 972,
        CloseResearchLaboratory = 973,

        OpenResearchUpgrade = 974,
        CloseResearchUpgrade = 975,

        OpenConfirmation = 976,
        CloseConfirmation = 977,

        ToLinkEmail = 978,
        CloseLinkEmail = 979,

        OpenSpecialOffers = 980,
        CloseSpecialOffers = 981,

        ToLogin = 982,
        CloseLogin = 983,

        ToRestoreSave = 984,
        CloseRestoreSave = 985,

        ToCredits = 986,
        CloseCredits = 987
    }
}
