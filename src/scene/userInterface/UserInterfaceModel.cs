/*
 * Owns two user interface state machines, one for screens and one for popups, and fills their
 * transition tables. The constructor creates both machines empty. LoadStateMachine registers
 * screen transitions keyed by source state and command, then picks the start state from
 * Config.General.TutorialActive, so Config must already be injected when it runs.
 * LoadPopupStateMachine registers popup transitions between arrays of popup states. Most are pairs
 * that open one popup from the empty array, with an open and a close command, plus directed
 * shortcuts from one popup to another. It starts with no popup. Other code reaches both machines
 * through the internal StateMachine and PopupStateMachine properties.
 */
using jalnemex.strategy.config;

namespace jalnemex.strategy.scene.userInterface
{
    public class UserInterfaceModel
    {
        /// <summary>
        /// Set by property injection after construction, so it is still null in the constructor.
        /// LoadStateMachine is its only reader here.
        /// </summary>
        [Inject]
        public Config Config {get; set;}

        /// <summary>
        /// The screen machine. It is created in the constructor and never reassigned, so callers
        /// may keep the reference across later Load calls.
        /// </summary>
        internal UserInterfaceFiniteStateMachine StateMachine
        {
            get
            {
                return _stateMachine;
            }
        }

        /// <summary>
        /// The popup machine. Like StateMachine, it is created in the constructor and never
        /// reassigned.
        /// </summary>
        internal UserInterfacePopupFiniteStateMachine PopupStateMachine
        {
            get
            {
                return _popupStateMachine;
            }
        }

        /// <summary>
        /// Both fields are assigned only in the constructor. The Load methods add transitions to
        /// these instances rather than replacing them.
        /// </summary>
        private UserInterfaceFiniteStateMachine _stateMachine;
        private UserInterfacePopupFiniteStateMachine _popupStateMachine;


        /// <summary>
        /// Builds both machines with no transitions. They get transitions and a starting state only
        /// when LoadStateMachine and LoadPopupStateMachine run.
        /// </summary>
        public UserInterfaceModel()
        {
            _stateMachine = new UserInterfaceFiniteStateMachine();
            _popupStateMachine = new UserInterfacePopupFiniteStateMachine();
        }
            
        /// <summary>
        /// Each CreateDirectedTransition call takes a source state, a command and a target state.
        /// One command can lead to different targets depending on the source. For example,
        /// ToTutorialHome from SinglePlayerBattle leads to TutorialHome, while ToHome leads to Home
        /// from every state that registers it.
        /// </summary>
        public void LoadStateMachine()
        {
            // TutorialHome has outgoing transitions for ToHome and ToBattleSelection only. Unlike
            // Home, it has no Back transition to Menu.
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.TutorialHome, UserInterfaceCommandType.ToHome, UserInterfaceStateType.Home);
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.Menu, UserInterfaceCommandType.ToHome, UserInterfaceStateType.Home);
            // Back from Home leads to Menu, and Menu's only transition is ToHome, so these two
            // commands move between Menu and Home.
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.Home, UserInterfaceCommandType.Back, UserInterfaceStateType.Menu);
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.Home, UserInterfaceCommandType.ToBattleSelection, UserInterfaceStateType.BattleSelection);
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.TutorialHome, UserInterfaceCommandType.ToBattleSelection, UserInterfaceStateType.BattleSelection);
            // Battle is entered with ToBattle, either from BattleSelection here or from LayoutEdit
            // further down.
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.BattleSelection, UserInterfaceCommandType.ToBattle, UserInterfaceStateType.Battle);
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.BattleSelection, UserInterfaceCommandType.ToHome, UserInterfaceStateType.Home);
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.BattleSelection, UserInterfaceCommandType.ToTutorialHome, UserInterfaceStateType.Home);
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.Battle, UserInterfaceCommandType.ToHome, UserInterfaceStateType.Home);
            // From Battle, ToBattleEnd leads to BattleEnd, which has only home-bound commands as
            // exits.
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.Battle, UserInterfaceCommandType.ToBattleEnd, UserInterfaceStateType.BattleEnd);
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.BattleEnd, UserInterfaceCommandType.ToHome, UserInterfaceStateType.Home);
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.BattleEnd, UserInterfaceCommandType.ToTutorialHome, UserInterfaceStateType.Home);
            // Single player battles start from Home or BattleSelection. They have their own end
            // state, separate from Battle and BattleEnd, and both single player states can go to
            // Home or TutorialHome.
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.Home, UserInterfaceCommandType.ToSinglePlayerBattle, UserInterfaceStateType.SinglePlayerBattle);
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.BattleSelection, UserInterfaceCommandType.ToSinglePlayerBattle, UserInterfaceStateType.SinglePlayerBattle);
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.SinglePlayerBattle, UserInterfaceCommandType.ToHome, UserInterfaceStateType.Home);
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.SinglePlayerBattle, UserInterfaceCommandType.ToTutorialHome, UserInterfaceStateType.TutorialHome);
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.SinglePlayerBattle, UserInterfaceCommandType.ToSinglePlayerBattleEnd, UserInterfaceStateType.SinglePlayerBattleEnd);
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.SinglePlayerBattleEnd, UserInterfaceCommandType.ToHome, UserInterfaceStateType.Home);
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.SinglePlayerBattleEnd, UserInterfaceCommandType.ToTutorialHome, UserInterfaceStateType.TutorialHome);
            // LayoutEdit is entered from Home or Battle with ToLayoutEdit and left with ToHome or
            // ToBattle. The table records no entry state, so both exits are registered whichever
            // way it was entered.
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.Home, UserInterfaceCommandType.ToLayoutEdit, UserInterfaceStateType.LayoutEdit);
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.LayoutEdit, UserInterfaceCommandType.ToHome, UserInterfaceStateType.Home);
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.Battle, UserInterfaceCommandType.ToLayoutEdit, UserInterfaceStateType.LayoutEdit);
            _stateMachine.CreateDirectedTransition(UserInterfaceStateType.LayoutEdit, UserInterfaceCommandType.ToBattle, UserInterfaceStateType.Battle);

            // Initialize runs after all transitions are added. Config.General is dereferenced
            // here, so it must be set. With TutorialActive true the screen flow starts at
            // TutorialHome, otherwise at Home.
            if (Config.General.TutorialActive)
            {
                _stateMachine.Initialize(UserInterfaceStateType.TutorialHome);
            }
            else
            {
                _stateMachine.Initialize(UserInterfaceStateType.Home);
            }
        }

        /// <summary>
        /// Sources and targets here are arrays of popup states. noStates, an empty array, is the
        /// source for opening a popup from none and the value given to Initialize. Undirected
        /// entries name an opening and a closing command; directed entries name only the opening
        /// one.
        /// </summary>
        public void LoadPopupStateMachine()
        {
            UserInterfaceStateType[] noStates = new UserInterfaceStateType[0];

            // SceneLoading opens from the empty set with OpenSceneLoading, paired with
            // CloseSceneLoading. The directed line also maps OpenSceneLoading from the array
            // holding Battle straight to the one holding SceneLoading.
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenSceneLoading, new[] { UserInterfaceStateType.SceneLoading }, UserInterfaceCommandType.CloseSceneLoading);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.Battle }, UserInterfaceCommandType.OpenSceneLoading, new[] { UserInterfaceStateType.SceneLoading });

            // ShopMenu opens from the empty set, or directly from EntityMenu through the directed
            // entry, whose target array holds ShopMenu alone.
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenShopMenu, new[] { UserInterfaceStateType.ShopMenu }, UserInterfaceCommandType.CloseShopMenu);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.EntityMenu }, UserInterfaceCommandType.OpenShopMenu, new[] { UserInterfaceStateType.ShopMenu });

            // Each shop tab (army, resource, defence, decoration, shield and currency) follows the
            // same pattern. It has an open and close pair from the empty set, plus a directed
            // entry from the ShopMenu array to an array holding only that tab, without ShopMenu in
            // it.
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenShopArmy, new[] { UserInterfaceStateType.ShopArmy }, UserInterfaceCommandType.CloseShopArmy);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.ShopMenu }, UserInterfaceCommandType.OpenShopArmy, new[] { UserInterfaceStateType.ShopArmy });

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenShopResource, new[] { UserInterfaceStateType.ShopResource }, UserInterfaceCommandType.CloseShopResource);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.ShopMenu }, UserInterfaceCommandType.OpenShopResource, new[] { UserInterfaceStateType.ShopResource });

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenShopDefence, new[] { UserInterfaceStateType.ShopDefence }, UserInterfaceCommandType.CloseShopDefence);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.ShopMenu }, UserInterfaceCommandType.OpenShopDefence, new[] { UserInterfaceStateType.ShopDefence });

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenShopDecoration, new[] { UserInterfaceStateType.ShopDecoration }, UserInterfaceCommandType.CloseShopDecoration);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.ShopMenu }, UserInterfaceCommandType.OpenShopDecoration, new[] { UserInterfaceStateType.ShopDecoration });

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenShopShield, new[] { UserInterfaceStateType.ShopShield }, UserInterfaceCommandType.CloseShopShield);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.ShopMenu }, UserInterfaceCommandType.OpenShopShield, new[] { UserInterfaceStateType.ShopShield });

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenShopCurrency, new[] { UserInterfaceStateType.ShopCurrency }, UserInterfaceCommandType.CloseShopCurrency);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.ShopMenu }, UserInterfaceCommandType.OpenShopCurrency, new[] { UserInterfaceStateType.ShopCurrency });

            // InsufficientFunds and the popups from Settings through EnemyRaid are registered only
            // from the empty set, each as one open and close pair.
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenInsufficientFunds, new[] { UserInterfaceStateType.InsufficientFunds }, UserInterfaceCommandType.CloseInsufficientFunds);

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.ToSettings, new[] { UserInterfaceStateType.Settings }, UserInterfaceCommandType.CloseSettings);
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.ToLinkEmail,
                new[] { UserInterfaceStateType.LinkEmail }, UserInterfaceCommandType.CloseLinkEmail);

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenSpecialOffers, new[] { UserInterfaceStateType.SpecialOffers }, UserInterfaceCommandType.CloseSpecialOffers);
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.ToLogin, new[] { UserInterfaceStateType.Login }, UserInterfaceCommandType.CloseLogin);

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.ToRestoreSave, new[] { UserInterfaceStateType.RestoreSave }, UserInterfaceCommandType.CloseRestoreSave);

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenPlayerName, new[] { UserInterfaceStateType.PlayerName }, UserInterfaceCommandType.ClosePlayerName);

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.ToReload, new[] { UserInterfaceStateType.Reload }, UserInterfaceCommandType.CloseReload);

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.ToConnectionLost, new[] { UserInterfaceStateType.ConnectionLost }, UserInterfaceCommandType.CloseConnectionLost);

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.ToEnemyRaid, new[] { UserInterfaceStateType.EnemyRaid }, UserInterfaceCommandType.CloseEnemyRaid);

            // DefenceLog and AttackLog each open from the empty set, and the two directed entries
            // switch straight from one to the other. ToAttackLog maps the DefenceLog array to the
            // AttackLog array, and ToDefenceLog does the reverse; AttackLogMediator dispatches the
            // latter.
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.ToDefenceLog, new[] { UserInterfaceStateType.DefenceLog }, UserInterfaceCommandType.CloseDefenceLog);
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.ToAttackLog, new[] { UserInterfaceStateType.AttackLog }, UserInterfaceCommandType.CloseAttackLog);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.DefenceLog }, UserInterfaceCommandType.ToAttackLog, new[] { UserInterfaceStateType.AttackLog });
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.AttackLog }, UserInterfaceCommandType.ToDefenceLog, new[] { UserInterfaceStateType.DefenceLog });

            // The league, profile and leaderboard popups have only open and close pairs from the
            // empty set.
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.ToMyLeague, new[] { UserInterfaceStateType.MyLeague }, UserInterfaceCommandType.CloseMyLeague);
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.ToProfile, new[] { UserInterfaceStateType.Profile }, UserInterfaceCommandType.CloseProfile);
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.ToTopAlliances, new[] { UserInterfaceStateType.TopAlliances }, UserInterfaceCommandType.CloseTopAlliances);
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.ToTopPlayers, new[] { UserInterfaceStateType.TopPlayers }, UserInterfaceCommandType.CloseTopPlayers);

            // EntityMenu is the hub for entity popups. EntityInfo, EntityUpgrade and several later
            // popups each open from the empty set or directly from the EntityMenu array. Their
            // directed target holds only the new popup.
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenEntityMenu, new[] { UserInterfaceStateType.EntityMenu }, UserInterfaceCommandType.CloseEntityMenu);
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenEntityInfo, new[] { UserInterfaceStateType.EntityInfo }, UserInterfaceCommandType.CloseEntityInfo);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.EntityMenu }, UserInterfaceCommandType.OpenEntityInfo, new[] { UserInterfaceStateType.EntityInfo });
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenEntityUpgrade, new[] { UserInterfaceStateType.EntityUpgrade }, UserInterfaceCommandType.CloseEntityUpgrade);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.EntityMenu }, UserInterfaceCommandType.OpenEntityUpgrade, new[] { UserInterfaceStateType.EntityUpgrade });

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenEntityBoost, new[] { UserInterfaceStateType.EntityBoost }, UserInterfaceCommandType.CloseEntityBoost);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.EntityMenu }, UserInterfaceCommandType.OpenEntityBoost, new[] { UserInterfaceStateType.EntityBoost });

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenEntityBoostAll, new[] { UserInterfaceStateType.EntityBoostAll }, UserInterfaceCommandType.CloseEntityBoostAll);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.EntityMenu }, UserInterfaceCommandType.OpenEntityBoostAll, new[] { UserInterfaceStateType.EntityBoostAll });

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenTrainingCenterArmy, new[] { UserInterfaceStateType.TrainingCenterArmy }, UserInterfaceCommandType.CloseTrainingCenterArmy);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.EntityMenu }, UserInterfaceCommandType.OpenTrainingCenterArmy, new[] { UserInterfaceStateType.TrainingCenterArmy });

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenTrainingCenterTrainTroops, new[] { UserInterfaceStateType.TrainingCenterTrainTroops }, UserInterfaceCommandType.CloseTrainingCenterTrainTroops);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.EntityMenu }, UserInterfaceCommandType.OpenTrainingCenterTrainTroops, new[] { UserInterfaceStateType.TrainingCenterTrainTroops });

            // ArmyEntityInfo opens from the empty set, and it can also open on top of
            // EntityUpgrade. From the EntityUpgrade array, OpenArmyEntityInfo yields the
            // two-element array of EntityUpgrade and ArmyEntityInfo, with CloseArmyEntityInfo as
            // its paired command. This is the only entry whose target holds two popups.
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenArmyEntityInfo, new[] { UserInterfaceStateType.ArmyEntityInfo }, UserInterfaceCommandType.CloseArmyEntityInfo);
            _popupStateMachine.CreateUndirectedTransition(new[] { UserInterfaceStateType.EntityUpgrade }, UserInterfaceCommandType.OpenArmyEntityInfo, new[] { UserInterfaceStateType.EntityUpgrade, UserInterfaceStateType.ArmyEntityInfo }, UserInterfaceCommandType.CloseArmyEntityInfo);

            // ResearchLaboratory is reached directly from EntityMenu and in turn leads directly to
            // ResearchUpgrade and ArmyResearch. ArmyResearch then leads to ArmyEntityUpgrade, so
            // directed steps run EntityMenu to ResearchLaboratory to ArmyResearch to
            // ArmyEntityUpgrade.
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenResearchLaboratory, new[] { UserInterfaceStateType.ResearchLaboratory }, UserInterfaceCommandType.CloseResearchLaboratory);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.EntityMenu }, UserInterfaceCommandType.OpenResearchLaboratory, new[] { UserInterfaceStateType.ResearchLaboratory });

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenResearchUpgrade, new[] { UserInterfaceStateType.ResearchUpgrade }, UserInterfaceCommandType.CloseResearchUpgrade);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.ResearchLaboratory }, UserInterfaceCommandType.OpenResearchUpgrade, new[] { UserInterfaceStateType.ResearchUpgrade });

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenArmyResearch, new[] { UserInterfaceStateType.ArmyResearch }, UserInterfaceCommandType.CloseArmyResearch);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.ResearchLaboratory }, UserInterfaceCommandType.OpenArmyResearch, new[] { UserInterfaceStateType.ArmyResearch });

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenArmyEntityUpgrade, new[] { UserInterfaceStateType.ArmyEntityUpgrade }, UserInterfaceCommandType.CloseArmyEntityUpgrade);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.ArmyResearch }, UserInterfaceCommandType.OpenArmyEntityUpgrade, new[] { UserInterfaceStateType.ArmyEntityUpgrade });

            // CancelObstacleRemoval, WallRowUpgrade, BuildersBusy, EntityStopUpgrading and
            // ShieldInfo all get the same directed shortcut from the EntityMenu array besides
            // their pair from the empty set. Confirmation, StarBonus, SpeedUpTokenInventory,
            // ShieldActive and Surrender get only the pair.
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenCancelObstacleRemoval, new[] { UserInterfaceStateType.CancelObstacleRemoval }, UserInterfaceCommandType.CloseCancelObstacleRemoval);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.EntityMenu }, UserInterfaceCommandType.OpenCancelObstacleRemoval, new[] { UserInterfaceStateType.CancelObstacleRemoval });

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenConfirmation, new[] { UserInterfaceStateType.Confirmation }, UserInterfaceCommandType.CloseConfirmation);
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenWallRowUpgrade, new[] { UserInterfaceStateType.WallRowUpgrade }, UserInterfaceCommandType.CloseWallRowUpgrade);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.EntityMenu }, UserInterfaceCommandType.OpenWallRowUpgrade, new[] { UserInterfaceStateType.WallRowUpgrade });

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenStarBonus, new[] { UserInterfaceStateType.StarBonus }, UserInterfaceCommandType.CloseStarBonus);
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenSpeedUpTokenInventory, new[] { UserInterfaceStateType.SpeedUpTokenInventory }, UserInterfaceCommandType.CloseSpeedUpTokenInventory);
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenBuildersBusy, new[] { UserInterfaceStateType.BuildersBusy }, UserInterfaceCommandType.CloseBuildersBusy);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.EntityMenu }, UserInterfaceCommandType.OpenBuildersBusy, new[] { UserInterfaceStateType.BuildersBusy });
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenShieldActive, new[] { UserInterfaceStateType.ShieldActive }, UserInterfaceCommandType.CloseShieldActive);
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.ToSurrender, new[] { UserInterfaceStateType.Surrender }, UserInterfaceCommandType.CloseSurrender);

            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenEntityStopUpgrading,
                new[] { UserInterfaceStateType.EntityStopUpgrading }, UserInterfaceCommandType.CloseEntityStopUpgrading);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.EntityMenu }, UserInterfaceCommandType.OpenEntityStopUpgrading, new[] { UserInterfaceStateType.EntityStopUpgrading });
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.OpenShieldInfo, new[] { UserInterfaceStateType.ShieldInfo }, UserInterfaceCommandType.CloseShieldInfo);
            _popupStateMachine.CreateDirectedTransition(new[] { UserInterfaceStateType.EntityMenu }, UserInterfaceCommandType.OpenShieldInfo, new[] { UserInterfaceStateType.ShieldInfo });

            // CharacterDialog and Credits are registered only from the empty set.
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.ToCharacterDialog, new[] { UserInterfaceStateType.CharacterDialog }, UserInterfaceCommandType.CloseCharacterDialog);
            _popupStateMachine.CreateUndirectedTransition(noStates, UserInterfaceCommandType.ToCredits, new[] { UserInterfaceStateType.Credits }, UserInterfaceCommandType.CloseCredits);

            // Initialize runs after every transition is added and starts the popup machine with
            // the empty array, so no popup is open at the start.
            _popupStateMachine.Initialize(noStates);
        }


    }
}
