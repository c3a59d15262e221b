/*
 * Handles a back-button press by choosing one action from the current UI state. An open entity
 * menu shows the exit confirmation. Otherwise any open popup is closed unless it is on the
 * excluded list, and the popups still open are then broadcast. With no popup open the current
 * screen decides: battle selection switches home, battle end reloads the home site, and either
 * home screen shows the exit confirmation. Any other screen ignores the press.
 */
using System.Collections.Generic;
using System.Linq;
using jalnemex.strategy.missions;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.scene.homesite;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class ExecuteBackButtonCommand : Command
    {
        [Inject]
        public PopupSwitchedSignal PopupSwitchedSignal { get; set; }
        
        [Inject]
        public LoadHomeSiteSignal LoadHomeSiteSignal { get; set; }

        [Inject] 
        public SpecialCurrencyPurchaseCancelledSignal SpecialCurrencyPurchaseCancelledSignal { get; set; }

        [Inject]
        public Tutorial Tutorial { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public UIData UIData { get; set; }
        
        [Inject]
        public ExecuteBackButtonSignal ExecuteBackButtonSignal { get; set; }

        public override void Execute()
        {
            // Checked before the general popup branch, so back never hides the entity menu and
            // shows the exit confirmation instead.
            if (UIData.CurrentPopup == UserInterfaceStateType.EntityMenu)
            {
                UIController.Show(UserInterfaceStateType.ConfirmExit);
                return;
            }
        
            // A CurrentPopup of 0, the enum default, together with no active popups counts as no
            // popup open.
            if (UIData.CurrentPopup != 0 || UIData.ActivePopups.Count > 0)
            {
                UserInterfaceStateType currentPopup = UIData.CurrentPopup;

                // An excluded popup, such as loading, login or connection lost, swallows the
                // press: nothing is hidden and PopupSwitchedSignal is not sent.
                if (GetExludedStates().Contains(currentPopup))
                {
                    return;
                }
                
                // During the tutorial a shop popup closes together with ShopMenu; for example,
                // ShopArmy hides ShopMenu and then ShopArmy.
                if (Tutorial.Active && GetShopStates().Contains(currentPopup))
                {
                    UIController.Hide(UserInterfaceStateType.ShopMenu);
                    UIController.Hide(currentPopup);
                }
                else
                {
                    if (currentPopup == UserInterfaceStateType.InsufficientFunds)
                    {
                        // Dispatched before the hide, so listeners run while the funds popup is
                        // still current.
                        SpecialCurrencyPurchaseCancelledSignal.Dispatch();
                    }
                    UIController.HideCurrentPopup();
                }
                
                // Sends an array snapshot of the popups that are still open after the hide.
                PopupSwitchedSignal.Dispatch(this.UIData.ActivePopups.ToArray());
            }
            else
            {
                if (UIData.CurrentScreen == UserInterfaceStateType.BattleSelection)
                {
                    UIController.Switch(UserInterfaceStateType.Home);
                    return;
                }
            
                if (UIData.CurrentScreen == UserInterfaceStateType.BattleEnd)
                {
                    LoadHomeSiteSignal.Dispatch();
                    return;
                }
            
                if (UIData.CurrentScreen == UserInterfaceStateType.Home || UIData.CurrentScreen == UserInterfaceStateType.TutorialHome)
                {
                    UIController.Show(UserInterfaceStateType.ConfirmExit);
                }
            }
        }

        /// <summary>
        /// This list and the excluded list are both built anew on each call.
        /// </summary>
        public List<UserInterfaceStateType> GetShopStates()
        {
            return new List<UserInterfaceStateType> { UserInterfaceStateType.ShopCurrency,
                                                      UserInterfaceStateType.ShopResource,
                                                      UserInterfaceStateType.ShopArmy,
                                                      UserInterfaceStateType.ShopDefence,
                                                      UserInterfaceStateType.ShopShield };
        }
        
        public List<UserInterfaceStateType> GetExludedStates()
        {
            return new List<UserInterfaceStateType>
            {
                UserInterfaceStateType.CharacterDialog,
                UserInterfaceStateType.Privacy,
                UserInterfaceStateType.RestoreSave,
                UserInterfaceStateType.PlayerName,
                UserInterfaceStateType.Reload,
                UserInterfaceStateType.ConnectionLost,
                UserInterfaceStateType.UpdateGame,
                UserInterfaceStateType.SimpleLoading,
                UserInterfaceStateType.SceneLoading,
                UserInterfaceStateType.ChangeAccountData,
                UserInterfaceStateType.CreatesAccount,
                UserInterfaceStateType.Login
            };
        }
    }
}
