/*
 * Holds the state that UIControllerNew reads and writes: the current screen, the current popup,
 * the stack of open popups, and the type lists that decide which call accepts a type. Switch
 * accepts only types in ScreenTypes, and Show accepts only types in PopupTypes. The two static
 * sets, shared by every instance, decide which popups survive unloading and which ones hide the
 * main camera.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.scene.userInterface
{
    public class UIData
    {
        /// <summary>
        /// Types in this set are deactivated rather than destroyed when unloaded. Their object
        /// stays under the container, and reopening reactivates it by name instead of loading a new
        /// copy.
        /// </summary>
        public static readonly HashSet<UserInterfaceStateType> NonDestroyable = new HashSet<UserInterfaceStateType>
        {
            UserInterfaceStateType.EntityInfo,
            UserInterfaceStateType.EntityUpgrade,
            UserInterfaceStateType.EntityMenu,
            UserInterfaceStateType.SceneLoading,
            UserInterfaceStateType.SpeedUpTokenInventory,
            UserInterfaceStateType.SpecialOffers
        };

        /// <summary>
        /// Opening one of these hides the game camera and the Home object, and unloading it shows
        /// them again. The check happens on every load and unload, whether screen or popup.
        /// </summary>
        public static readonly HashSet<UserInterfaceStateType> RequiresMainCameraDisabling = new HashSet<UserInterfaceStateType>
        {
            UserInterfaceStateType.ShopMenu,
            UserInterfaceStateType.SpecialOffers,
            UserInterfaceStateType.BattleSelection
        };

        /// <summary>
        /// Starts with no screen or popup recorded and an empty popup stack.
        /// </summary>
        public UIData()
        {
            CurrentScreen = UserInterfaceStateType.None;
            CurrentPopup = UserInterfaceStateType.None;

            ActivePopups = new List<UserInterfaceStateType>();

            // Only membership in this list matters. It lets Show open a type, while draw order
            // comes from sibling order and UpdateOrder, not from the order here.
            PopupTypes = new List<UserInterfaceStateType>
            {
                UserInterfaceStateType.ShopMenu,
                UserInterfaceStateType.ShopArmy,
                UserInterfaceStateType.ShopDefence,
                UserInterfaceStateType.ShopResource,
                UserInterfaceStateType.ShopDecoration,
                UserInterfaceStateType.ShopShield,
                UserInterfaceStateType.ShopCurrency,
                UserInterfaceStateType.InsufficientFunds,
                UserInterfaceStateType.EntityMenu,
                UserInterfaceStateType.EntityInfo,
                UserInterfaceStateType.EntityUpgrade,
                UserInterfaceStateType.EntityBoost,
                UserInterfaceStateType.EntityBoostAll,
                UserInterfaceStateType.TrainingCenter,
                UserInterfaceStateType.ArmyEntityInfo,
                UserInterfaceStateType.ArmyEntityUpgrade,
                UserInterfaceStateType.ArmyResearch,
                UserInterfaceStateType.CancelObstacleRemoval,
                UserInterfaceStateType.BuildersBusy,
                UserInterfaceStateType.EntityStopUpgrading,
                UserInterfaceStateType.ShieldInfo,
                UserInterfaceStateType.BattleDefenceResult,
                UserInterfaceStateType.Settings,
                UserInterfaceStateType.Profile,
                UserInterfaceStateType.ShieldActive,
                UserInterfaceStateType.BattleLog,
                UserInterfaceStateType.MyLeague,
                UserInterfaceStateType.TopAlliances,
				UserInterfaceStateType.TopPlayers,
                UserInterfaceStateType.CharacterDialog,
                UserInterfaceStateType.PlayerName,
                UserInterfaceStateType.EnemyRaid,
                UserInterfaceStateType.SceneLoading,
                UserInterfaceStateType.Reload,
                UserInterfaceStateType.Surrender,
                UserInterfaceStateType.ConnectionLost,
                UserInterfaceStateType.WallRowUpgrade,
                UserInterfaceStateType.StarBonus,
                UserInterfaceStateType.SpeedUpTokenInventory,
                UserInterfaceStateType.ResearchLaboratory,
                UserInterfaceStateType.ResearchUpgrade,
                UserInterfaceStateType.Confirmation,
                UserInterfaceStateType.LinkEmail,
                UserInterfaceStateType.SpecialOffers,
                UserInterfaceStateType.SpecialQuests,
                UserInterfaceStateType.Login,
                UserInterfaceStateType.RestoreSave,
                UserInterfaceStateType.Credits,
                UserInterfaceStateType.Missions,
                UserInterfaceStateType.SimpleLoading,
                UserInterfaceStateType.VipHome,
                UserInterfaceStateType.VipSubscriptionPurchase,
                UserInterfaceStateType.VipPointPurchase,
                UserInterfaceStateType.VipInfo,
                UserInterfaceStateType.VipLevelUp,
                UserInterfaceStateType.StorageConfirmation,
                UserInterfaceStateType.ItemShop,
                UserInterfaceStateType.UpdateGame,
                UserInterfaceStateType.AccountInfo,
                UserInterfaceStateType.CreatesAccount,
                UserInterfaceStateType.ForceCreateAccount,
                UserInterfaceStateType.Privacy,
                UserInterfaceStateType.ConfirmExit,
                UserInterfaceStateType.ChangeAccountData,
                UserInterfaceStateType.RateUs,
                UserInterfaceStateType.ItemInventoryConfirmation,
                UserInterfaceStateType.PurchaseSuccess,
                UserInterfaceStateType.BattleSelection};

            // Only these types can be passed to Switch. Passing a screen type to Show, or a popup
            // type to Switch, just logs a message and changes nothing.
            ScreenTypes = new List<UserInterfaceStateType>
            {
                UserInterfaceStateType.Home,
                UserInterfaceStateType.Menu,
                UserInterfaceStateType.TutorialHome,
                UserInterfaceStateType.Battle,
                UserInterfaceStateType.SinglePlayerBattle,
                UserInterfaceStateType.BattleEnd,
                UserInterfaceStateType.LayoutEdit
            };

        }

        /// <summary>
        /// None until the first Switch. Switch compares against it to skip re-entry, and unloads it
        /// when moving to another screen.
        /// </summary>
        public UserInterfaceStateType CurrentScreen;

        /// <summary>
        /// Set to each popup as it opens. After a Hide it takes the last entry of ActivePopups, or
        /// None when the stack is empty.
        /// </summary>
        public UserInterfaceStateType CurrentPopup;

        /// <summary>
        /// Ordered oldest first with no duplicates, because LoadPopup appends only types that are
        /// absent. The last entry is therefore the most recently opened popup still showing.
        /// </summary>
        public IList<UserInterfaceStateType> ActivePopups;

        public IList<UserInterfaceStateType> PopupTypes;

        public IList<UserInterfaceStateType> ScreenTypes;
    }
}
