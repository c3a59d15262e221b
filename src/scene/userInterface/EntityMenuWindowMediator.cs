/*
 * Builds and refreshes the action-button menu for the currently selected entity. While this object
 * is enabled, the mediator listens to selection, deselection, state-change, contract-change and
 * wall-row signals, and Update also calls ShowWindow every frame, so the menu is rebuilt
 * continuously. ShowWindow reads the selected instance and picks the action list for its type and
 * current state. It turns each action into an EntityButtonData using services and models (costs,
 * currency icons, affordability, visibility) and pushes the result to EntityMenuWindow. Clicks
 * come back through OnViewEvent, which filters them and dispatches PerformEntityMenuActionSignal
 * with the clicked action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.boost;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.services;
using jalnemex.strategy.vip;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.missions;
using jalnemex.core.ui;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.localization;
using jalnemex.strategy.entity.wall;
using jalnemex.core.extensions;
using jalnemex.strategy.scene.homesite;
using jalnemex.core.collections;
using jalnemex.core.pools;
using jalnemex.strategy.sound;

namespace jalnemex.strategy.scene.userInterface
{
    public class
        EntityMenuWindowMediator : UIMediator {
        [Inject]
        public EntityMenuWindow EntityMenuWindow { get; set; }

        [Inject]
        public PerformEntityMenuActionSignal PerformEntityMenuActionSignal { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public EntityInfoViewSetModel EntityInfoSetModel { get; set; }

        [Inject]
        public LocalizationModel LocalizationModel { get; set; }

        [Inject]
        public EntityMenuSetModel EntityMenuSetModel { get; set; }

        [Inject]
        public Tutorial Tutorial { get; set; }

        [Inject]
        public EntityDeselectedSignal EntityDeselectedSignal { get; set; }

        [Inject]
        public EntityEnteredStateSignal EntityEnteredStateSignal { get; set; }

        [Inject]
        public EntitySelectedSignal EntitySelectedSignal { get; set; }

        [Inject]
        public BoostService BoostService { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject]
        public VipService VipService { get; set; }

        [Inject]
        public PurchaseModel PurchaseModel { get; set; }

        [Inject]
        public TimeConversionSetModel TimeConversionSetModel { get; set; }

        [Inject]
        public ContractService ContractService { get; set; }

        [Inject]
        public WallRowSelectedSignal WallRowSelectedSignal { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityUpgradeService EntityUpgradeService { get; set; }

        [Inject]
        public CostService CostService { get; set; }

        [Inject]
        public CollectorSetModel CollectorSetModel { get; set; }

        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        [Inject]
        public Quests Quests { get; set; }

        [Inject]
        public ContractStateChangedSignal ContractStateChangedSignal { get; set; }

        [Inject]
        public jalnemex.core.persistance.GameConfigs GameConfigs { get; set; }

        /// <summary>
        /// Rebuilds without the activeInHierarchy check used by the selection and state handlers.
        /// </summary>
        private void
            OnWallRowSelected () {
            ShowWindow ();
        }

        /// <summary>
        /// Left empty because all subscriptions are made in OnEnable and undone in OnDisable, so
        /// they follow the object's active state rather than mediator registration.
        /// </summary>
        public override void
            OnRegister () {

        }

        /// <summary>
        /// The entity id and new state are ignored: the menu is always rebuilt for whatever
        /// EntityService reports as selected.
        /// </summary>
        void
            OnEntityEnteredState (int i, EntityStateType entityStateType) {
            if (gameObject.activeInHierarchy == false) {
                return;
            }

            ShowWindow ();
        }

        /// <summary>
        /// Hides the window whichever entity id was deselected. The next ShowWindow call, at the
        /// latest in the next Update, shows it again if something is still selected.
        /// </summary>
        void
            OnEntityDeselected (int i) {
            EntityMenuWindow.SetActive(false);
        }

        void
            OnEntitySelected (int i) {
            if (gameObject.activeInHierarchy == false) {
                return;
            }

            ShowWindow ();
        }

        /// <summary>
        /// Subscribes first and then calls ShowWindow, so the menu shows the current selection
        /// immediately rather than waiting for the next signal or frame.
        /// </summary>
        void
            OnEnable () {
            // SendMessage calls an Execute method with "APPEAR" on any component of this
            // GameObject that has one; DontRequireReceiver avoids an error when none exists.
            gameObject.SendMessage ("Execute", "APPEAR", SendMessageOptions.DontRequireReceiver);
            RegisterHints();

            EntitySelectedSignal.AddListener (OnEntitySelected);
            EntityDeselectedSignal.AddListener (OnEntityDeselected);
            EntityEnteredStateSignal.AddListener (OnEntityEnteredState);
            ContractStateChangedSignal.AddListener(OnContractStateChanged);
            WallRowSelectedSignal.AddListener (OnWallRowSelected);
            ShowWindow ();
        }

        void
            OnContractStateChanged () {
            ShowWindow ();
        }

        /// <summary>
        /// Mirrors OnEnable so that no handler stays attached while the object is disabled.
        /// </summary>
        void
            OnDisable () {
            gameObject.SendMessage ("Execute", "DISAPPEAR", SendMessageOptions.DontRequireReceiver);

            EntitySelectedSignal.RemoveListener (OnEntitySelected);
            EntityDeselectedSignal.RemoveListener (OnEntityDeselected);
            EntityEnteredStateSignal.RemoveListener (OnEntityEnteredState);
            WallRowSelectedSignal.RemoveListener (OnWallRowSelected);
            ContractStateChangedSignal.RemoveListener(OnContractStateChanged);
            RemoveHints();
            // Also drops the OnViewEvent listener that ShowWindow registers, so clicks are no
            // longer forwarded while disabled.
            EntityMenuWindow.EventDispatcher.ClearListeners();
        }

        [Inject]
        public TimeViewExtension TimeViewExtension { get; set; }
        
        [Inject]
        public CollectorService CollectorService { get; set; }
        
        /// <summary>
        /// Rebuilding every frame keeps changing values current, such as boost countdowns,
        /// finish-now costs from remaining contract time, and affordability as currency changes.
        /// </summary>
        void
            Update () {
            ShowWindow ();
        }

        /// <summary>
        /// Returns without touching the window when nothing is selected or the type has no info
        /// description. In that case the window keeps whatever state it last had.
        /// </summary>
        void
            ShowWindow () {
            var selectedEntityModel = EntityService.GetSelectedInstance ();
            if (selectedEntityModel == null ||
                EntityInfoSetModel.EntityInfoViewDescriptions.ContainsKey (selectedEntityModel.Type) == false) {
                return;
            }

            var infoImmutableModel =
                EntityInfoSetModel.EntityInfoViewDescriptions[selectedEntityModel.Type];
            var level = selectedEntityModel.Level;
            string entityName;
            // Level is shown one higher than stored. For example, stored level 2 gives
            // displayLevel 3, which is used both for the name lookup and as the upgrade price key.
            var displayLevel = level + 1;
            var levelName = infoImmutableModel.GetName (displayLevel);
            // Types listed in EntityTypes show the bare name. All others get a localized level
            // suffix in smaller rich text, e.g. "Name <size=23>(Level 3)</size>" for stored level
            // 2.
            if (!EntityInfoSetModel.EntityTypes.Contains (selectedEntityModel.Type)) {
                var levelString = LocalizationModel.GetLocalizedValue (LocalizationTermType.Level);
                entityName = string.Format ("{0} <size=23>({1} {2})</size>", levelName, levelString, displayLevel);
            }
            else {
                entityName = levelName;
            }
            // True for zero or one selected entity. Multi-selection (wall rows) hides
            // single-entity buttons such as Upgrade and SelectRow and reveals RotateRow and
            // UpgradeRow.
            var showWholeWindow = EntitySetModel.SelectedEntityIDs.Count <= 1;
            // Unlike the info lookup above, there is no existence check here: the action table is
            // assumed to contain this type and the instance's current state.
            var dictionary = EntityMenuSetModel.EntityActionsForStateInstances[selectedEntityModel.Type];
            var actions = dictionary[selectedEntityModel.EntityState];
            // A pooled list is used because this runs every frame. It is returned to the pool at
            // the end of this method, after SetState and SetActive.
            var buttonDatas = ListPool<EntityMenuButton.EntityButtonData>.Allocate ();
            var upgradeInfoEntry = EntityUpgradeService.GetUpgradeConfigEntry (selectedEntityModel.Type);
            // upgradeLevel holds the cost from GetReducedBuildingCost for the price at key level +
            // 1. It stays 0 when the type has no upgrade config entry; the Upgrade and UpgradeNow
            // cases below dereference that entry without a check.
            var upgradeLevel = 0;
            if (upgradeInfoEntry != null) {
                var price = upgradeInfoEntry.Price.TryGet (displayLevel);
                upgradeLevel = CostService.GetReducedBuildingCost (price);
            }
            foreach (var action in actions) {
                EntityMenuButton.EntityButtonData data;
                // Starts as a default instance. Cases that break without assigning it are caught
                // by the equality check after the switch.
                data = new EntityMenuButton.EntityButtonData ();
                var buttonId = selectedEntityModel.ID;
                switch (action) {
                    // None, Info, Cancel, TrainTroops and Research leave data at its default, so
                    // they end up as plain buttons carrying only their action.
                    case EntityActionType.None:
                    case EntityActionType.Info:
                        break;
                    case EntityActionType.Boost: {
                        // Boost buttons are hidden for types where BoostService reports boosting
                        // impossible. Otherwise the cost is read from the boost config at the
                        // stored (not displayed) level.
                        if (BoostService.BoostPossibleOnBuilding (selectedEntityModel.Type)) {
                            var boostModel = BoostService.GetRecentBoostModelByID (buttonId);
                            var boostConfig = BoostService.GetEntityBoostDescription (selectedEntityModel.Type);
                            var cost = boostConfig.Cost.TryGet (selectedEntityModel.Level);
                            var currencyIcon = CurrencySetModel.GetIcon (boostConfig.CurrencyType, false);
                            // While boosting, Time is filled with the remaining boost time.
                            // Because ShouldProcessEvent ignores clicks on buttons with a
                            // non-empty Time, a running boost shows a countdown and cannot be
                            // clicked.
                            if (selectedEntityModel.EntityState == EntityStateType.Boosting) {
                                var boostTimeLeftSeconds = BoostService.GetBoostTimeLeftSeconds (boostModel,
                                    boostConfig.TimeDuration);
                                var timeSpan = TimeSpan.FromSeconds (boostTimeLeftSeconds);
                                var timeString = TimeViewExtension.DisplayTime(timeSpan, 2);
                                data = new EntityMenuButton.EntityButtonData {
                                    Action = action,
                                    ActionText = action.ToString (),
                                    CurrencyIcon = currencyIcon,
                                    Cost = cost.ToString (),
                                    CanAfford = true,
                                    Time = timeString
                                };
                            }
                            else {
                                data = new EntityMenuButton.EntityButtonData {
                                    Action = action,
                                    ActionText = action.ToString (),
                                    CurrencyIcon = currencyIcon,
                                    Cost = cost.ToString (),
                                    CanAfford = true
                                };
                            }
                        }
                        else { data = new EntityMenuButton.EntityButtonData {Action = action, Hidden = true}; }
                    }
                        break;
                    case EntityActionType.BoostAll: {
                        var entityInstanceCount =
                            EntitySetModel.GetEntityInstanceCountByTypeAndState (selectedEntityModel.Type,
                                EntityStateType.Idle);
                        // Shown only when more than one instance of this type is Idle and boosting
                        // is possible. For example, one idle building hides it and two show it.
                        // The cost is the combined boost cost over all entity instances.
                        if (entityInstanceCount > 1 &&
                            BoostService.BoostPossibleOnBuilding (selectedEntityModel.Type)) {
                            var boostConfig = BoostService.GetEntityBoostDescription (selectedEntityModel.Type);
                            var boostCost =
                                BoostService.GetCombinedBoostCosts (selectedEntityModel.Type,
                                    EntitySetModel.EntityInstances);
                            var currencyIcon = CurrencySetModel.GetIcon (boostConfig.CurrencyType, false);
                            data = new EntityMenuButton.EntityButtonData {
                                Action = action,
                                CurrencyIcon = currencyIcon,
                                Cost = boostCost.ToString (),
                                CanAfford = true
                            };
                        }
                        else { data = new EntityMenuButton.EntityButtonData {Action = action, Hidden = true}; }
                    }
                        break;
                    // canAfford compares the player's amount of the upgrade currency with the
                    // reduced cost in upgradeLevel. For example, 500 held against a cost of 600
                    // gives false.
                    case EntityActionType.Upgrade: {
                        var currencyAmount = CurrencySetModel.GetCurrencyAmount (upgradeInfoEntry.CurrencyType);
                        var areAllUpgraded = upgradeInfoEntry.IsMaxLevelReached (level);
                        var canAfford = currencyAmount >= upgradeLevel;
                        var currencyIcon = CurrencySetModel.GetIcon (upgradeInfoEntry.CurrencyType, false);
                        data = new EntityMenuButton.EntityButtonData {
                            Action = action,
                            CurrencyIcon = currencyIcon,
                            Cost = upgradeLevel.ToSpaceString (),
                            LevelMaxReached = areAllUpgraded,
                            CanAfford = canAfford,
                            Hidden = (showWholeWindow == false || areAllUpgraded)
                        };
                    }
                        break;
                    case EntityActionType.Collect: {
                        // The button shows whenever a collector model exists. active is true only
                        // when the collector is above its threshold and not every storage for its
                        // currency is full, and the icon variant requested from GetIcon flips with
                        // it.
                        var isAboveCollectionThreshold =
                            CollectorService.IsAboveCollectionThreshold (buttonId);
                        var currencyType = CollectorService.GetCurrencyType (buttonId);
                        var isAllCurrencyStorageFull =
                            StorageSetModel.IsAllCurrencyStorageFull (currencyType, EntitySetModel.EntityInstances);
                        var collectorModel = CollectorService.GetCollectorModel (buttonId);
                        if (collectorModel != null) {
                            var active = isAboveCollectionThreshold && (isAllCurrencyStorageFull == false);
                            var currencyIcon = CurrencySetModel.GetIcon (currencyType, !active);
                            data = new EntityMenuButton.EntityButtonData {
                                Action = action,
                                CurrencyIcon = currencyIcon,
                                Hidden = false
                            };
                        }
                        else { data = new EntityMenuButton.EntityButtonData {Action = action, Hidden = true}; }
                    }
                        break;
                    case EntityActionType.TrainTroops: {
                        break;
                    }
                    case EntityActionType.Research: {
                    }
                        break;
                    case EntityActionType.RemoveObstacle: {
                        var obstacleModel = GameConfigs.Get<ObstacleImmutableModel>(selectedEntityModel.Type);
                        var removalCurrencyTypeAmount = CurrencySetModel.GetCurrencyAmount(obstacleModel.RemovalCurrencyType);
                        // An existing contract for the obstacle means removal is already under
                        // way. The button then becomes a localized Cancel in its secondary state
                        // instead of showing the removal price.
                        var contract = ContractService.GetFirstContractForEntity(buttonId);
                        if (contract == null) {
                            var text = LocalizationModel.GetLocalizedValue(LocalizationTermType.Remove);
                            var removalPrice = obstacleModel.RemovalPrice;
                            var removalCurrency = CurrencySetModel.GetIcon(obstacleModel.RemovalCurrencyType, false);
                            // Affordability is the held amount of the removal currency against
                            // RemovalPrice, e.g. 100 held against a price of 150 gives false.
                            var canAfford = removalCurrencyTypeAmount >= removalPrice;
                            data = new EntityMenuButton.EntityButtonData {
                                Action = action, ActionText = text, CurrencyIcon = removalCurrency,
                                Cost    = removalPrice.ToString(),
                                LevelMaxReached = false,
                                CanAfford = canAfford
                            };
                        }
                        else {
                            data = new EntityMenuButton.EntityButtonData {
                                Action = action,
                                ActionText = LocalizationModel.GetLocalizedValue(LocalizationTermType.Cancel),
                                SecondaryState = true
                            };
                        }
                    }
                        break;
                    case EntityActionType.Cancel:
                        break;
                    case EntityActionType.FinishNow: {
                        var remainingTimeSeconds = 0f;
                        var isHidden = false;
                        // Only builder contract types are considered, and only a Running one makes
                        // the button visible. Without one, the button is hidden and the cost is
                        // computed for 0 seconds.
                        var contract = ContractService.GetFirstContractForEntity (buttonId,
                            ContractService.BuilderContractTypes);
                        if (contract != null && contract.State == ContractState.Running) {
                            // When the selected type matches the quest's FreeBuildingUpgrade type,
                            // the remaining time is treated as 0, so the conversion is done for 0
                            // seconds and the button is in its secondary state.
                            if (Quests.NeedState.FreeBuildingUpgrade == selectedEntityModel.Type) {
                                remainingTimeSeconds = 0f;
                            }
                            else {
                                // Remaining time is the contract EndTime minus DateTime.Now in
                                // local time, and can be negative once EndTime has passed.
                                remainingTimeSeconds = (float) (contract.EndTime - DateTime.Now).TotalSeconds;
                            }
                            
                        }
                        else {
                            isHidden = true;
                        }

                        var currencyAmountFromTimeInSeconds =
                            TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds (remainingTimeSeconds);
                        var text = LocalizationModel.GetLocalizedValue (LocalizationTermType.Finish_nowEXCL);
                        data = new EntityMenuButton.EntityButtonData {
                            Action = action,
                            ActionText = text,
                            Cost = currencyAmountFromTimeInSeconds.ToSpaceString(),
                            LevelMaxReached = false,
                            CanAfford = true,
                            Hidden = isHidden,
                            SecondaryState = remainingTimeSeconds <= VipService.GetFreeFinishSeconds ()
                        };
                        break;
                    }
                    case EntityActionType.SelectRow: {
                        // Row selection is offered only when one entity is selected, while
                        // RotateRow and UpgradeRow below appear only during multi-selection.
                        data = new EntityMenuButton.EntityButtonData {
                            Action = action,
                            Hidden = !showWholeWindow
                        };
                    }
                        break;
                    case EntityActionType.RotateRow: {
                        data = new EntityMenuButton.EntityButtonData {
                            Action = action,
                            Hidden = showWholeWindow
                        };
                    }
                        break;
                    case EntityActionType.UpgradeRow: {
                        // Wall-specific regardless of the selected type: the cost and max-level
                        // flag are computed over the levels of all selected entities, using the
                        // currency of the wall upgrade.
                        var currencyType =
                            EntityUpgradeService.GetCurrencyType (EntityType.Wall);
                        var currencyAmount =
                            CurrencySetModel.GetCurrencyAmount (currencyType);
                        var selectedLevels = EntityService.GetSelectedLevels ();
                        var upgradePrice =
                            EntityUpgradeService.GetUpgradePrice (EntityType.Wall, selectedLevels);
                        var areAllMaxLevel =
                            EntityUpgradeService.AreAllMaxLevel (EntityType.Wall, selectedLevels);
                        var canAfford = currencyAmount >= upgradePrice;
                        var currencyIcon =
                            CurrencySetModel.GetIcon (currencyType, false);
                        data = new EntityMenuButton.EntityButtonData {
                            Action = action,
                            Hidden = showWholeWindow,
                            Cost = upgradePrice.ToSpaceString(),
                            CurrencyIcon = currencyIcon,
                            CanAfford = canAfford,
                            LevelMaxReached = areAllMaxLevel
                        };
                    }
                        break;
                    case EntityActionType.SpeedUp: {
                        var contract = ContractService.GetFirstContractForEntity (buttonId,
                            ContractService.BuilderContractTypes);
                        // Hidden during the tutorial, without a builder contract, or when the
                        // remaining time is within the free-finish window. In that last case
                        // FinishNow is in its secondary state instead. Unlike FinishNow, the
                        // contract's state is not checked here.
                        var isIsHidden = Tutorial.Active || contract == null ||
                                         (contract != null && (float) (contract.EndTime - DateTime.Now).TotalSeconds <=
                                          VipService.GetFreeFinishSeconds ()) ;
                        data = new EntityMenuButton.EntityButtonData {
                            Action = action,
                            Hidden = isIsHidden
                        };
                    }
                        break;
                    case EntityActionType.UpgradeNow: {
                        var highestLevel = upgradeInfoEntry.Price.GetMaxKey();
                        // The time cost uses the upgrade time for the stored level after research
                        // reductions, while the price uses key level + 1, the same key as the
                        // Upgrade button.
                        var reducedConstructionTime = ResearchService.GetReducedConstructionTime(upgradeInfoEntry.GetUpgradeTimeInSeconds(selectedEntityModel.Level));
                        var upgradePrice = CostService.GetReducedBuildingCost(upgradeInfoEntry.Price.GetFromKey(level+1));
                        var costFromUpgradeTime = TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(reducedConstructionTime);
                        // A zero price leaves only the time cost. Otherwise both parts are added,
                        // e.g. a price of 1000 plus a time cost of 205 gives 1205.
                        var totalUpgradePrice = upgradePrice > 0 ? upgradePrice + costFromUpgradeTime : costFromUpgradeTime;
                        var displayedLevel = Mathf.Min(selectedEntityModel.Level + 1, highestLevel);
                        // The cap comes from the max-upgrade table keyed by the current
                        // Headquarters level, through TryGetFromKeyOrFirst. The button is hidden
                        // once the stored level has reached that cap.
                        var headquarterMaxUpgradePossible = jalnemex.strategy.Utils.TryGetFromKeyOrFirst(EntityUpgradeService.GetMaxUpgradeDescription(selectedEntityModel.Type).MaxUpgrade, EntityService.GetEntityInstanceLevel(EntityType.Headquarters));
                        var areAllUpgraded = selectedEntityModel.Level >= headquarterMaxUpgradePossible;
                        // Applies InstantDiscount and rounds up. For example, 1205 with a discount
                        // of 0.25 gives 903.75, which becomes 904.
                        var discountedUpgradeCost = (int)Math.Ceiling(totalUpgradePrice * (1f - upgradeInfoEntry.InstantDiscount));
                        data = new EntityMenuButton.EntityButtonData {
                            Action = action,
                            Cost = discountedUpgradeCost.ToString(),
                            CanAfford = true,
                            Hidden = areAllUpgraded
                        };
                    }
                        break;
                }

                // Any data still equal to a freshly constructed EntityButtonData is replaced by
                // one carrying just the action, so every action yields a button tied to its
                // action.
                if (data.Equals (new EntityMenuButton.EntityButtonData ())) {
                    data = new EntityMenuButton.EntityButtonData {Action = action};
                }

                buttonDatas.Add (data);
            }

            var viewData = new EntityMenuWindow.ViewData () {
                MainMenuData = new EntityMenuMain.EntityMenuData () {
                    EntityName = entityName
                },
                ButtonDatas = buttonDatas,
                ButtonCount = buttonDatas.Count
            };
            // ShowWindow runs every frame, so listeners are cleared before adding OnViewEvent.
            // This keeps exactly one copy registered and prevents a click from dispatching the
            // action several times.
            EntityMenuWindow.EventDispatcher.ClearListeners();
            EntityMenuWindow.EventDispatcher.AddListener (OnViewEvent);
            EntityMenuWindow.SetState (viewData);
            EntityMenuWindow.SetActive(true);
            ListPool<EntityMenuButton.EntityButtonData>.Free (ref buttonDatas);
        }

        /// <summary>
        /// The cast is done only after ShouldProcessEvent has confirmed that ViewData is an
        /// EntityButtonData.
        /// </summary>
        private void
            OnViewEvent (UIEventArgs uiEventArgs) {
            if (!ShouldProcessEvent (uiEventArgs)) {
                return;
            }
            var data =
                (EntityMenuButton.EntityButtonData) uiEventArgs.ViewData;
            PerformEntityMenuActionSignal.Dispatch (data.Action);
        }

        /// <summary>
        /// Accepts only CLICK events carrying button data whose Time is null or empty. Buttons
        /// showing a countdown, such as a running boost, are therefore ignored.
        /// </summary>
        protected bool
            ShouldProcessEvent (UIEventArgs uiEventArgs) {
            if (uiEventArgs.EventType != "CLICK") {
                return false;
            }
            if ((uiEventArgs.ViewData is EntityMenuButton.EntityButtonData) == false) {
                return false;
            }
            if (((EntityMenuButton.EntityButtonData) uiEventArgs.ViewData).Time.IsNullOrEmpty () == false) {
                return false;
            }
            return true;
        }
    }
}
