/*
 * Drives the entity menu for whichever entity is selected. It forwards the view's action buttons
 * to PerformEntityMenuActionSignal and its sounds to PlaySoundTypeSignal. It registers hints once
 * the view reports its buttons built, and it follows selection, state and upgrade signals.
 * InitializeView builds the display name and picks the actions listed for the entity's type and
 * current state. A fresh selection hands everything to View.SetData, while refreshes only rename
 * and re-run View.Initialize. Deselection removes hints and hides the menu, and OnRemove unhooks
 * every signal and view event before calling the base.
 */
using System.Linq;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.missions;

namespace jalnemex.strategy.scene.userInterface
{
    using jalnemex.strategy.entity;
    using jalnemex.strategy.entity.controller;
    using jalnemex.strategy.localization;
    using jalnemex.strategy.sound;
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;
    using UnityEngine;

    public class EntityMenuMediator : UIMediator
    {
        [Inject]
        public EntityMenuView View { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public EntityMenuSetModel EntityMenuSetModel { get; set; }

        [Inject]
        public LocalizationModel LocalizationModel { get; set; }

        [Inject]
        public PerformEntityMenuActionSignal PerformEntityMenuActionSignal { get; set; }

        [Inject]
        public EntityInfoViewSetModel EntityInfoSetModel { get; set; }

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
        
        [Inject]
        public EntitySelectedSignal EntitySelectedSignal { get; set; }
        
        [Inject]
        public EntityDeselectedSignal EntityDeselectedSignal { get; set; }
        
        [Inject]
        public EntitiesDeselectedSignal EntitiesDeselectedSignal { get; set; }

        [Inject]
        public EntityEnteredStateSignal EntityEnteredStateSignal { get; set; }

        [Inject]
        public EntityUpgradedSignal EntityUpgradedSignal { get; set; }
        
        [Inject]
        public Tutorial Tutorial { get; set; }

        public override void OnRegister()
        {
            View.MenuButtonClicked += HandleButtonClicked;
            View.ButtonsInitialized += HandleButtonsInitialized;
            View.ButtonClicked += HandleSound;

            EntityDeselectedSignal.AddListener(HandleEntityDeselected);
            EntitiesDeselectedSignal.AddListener(HandleEntitiesDeselected);
            EntitySelectedSignal.AddListener(HandleEntitySelected);
            EntityEnteredStateSignal.AddListener(HandleEntityEnteredState);
            EntityUpgradedSignal.AddListener(HandleEntityUpgraded);

            // The first build uses the refresh path, so SetData runs only on a later
            // EntitySelectedSignal.
            InitializeView();
        }

        public override void OnRemove()
        {
            EntityDeselectedSignal.RemoveListener(HandleEntityDeselected);
            EntitiesDeselectedSignal.RemoveListener(HandleEntitiesDeselected);
            EntitySelectedSignal.RemoveListener(HandleEntitySelected);
            EntityEnteredStateSignal.RemoveListener(HandleEntityEnteredState);
            EntityUpgradedSignal.RemoveListener(HandleEntityUpgraded);
            
            View.MenuButtonClicked -= HandleButtonClicked;
            View.ButtonsInitialized -= HandleButtonsInitialized;
            View.ButtonClicked -= HandleSound;
            base.OnRemove();
        }

        /// <summary>
        /// Each tapped action is logged and dispatched unchanged; the action itself is carried out
        /// by whatever handles the signal.
        /// </summary>
        private void HandleButtonClicked(EntityActionType entityActionType)
        {
            Debug.Log("HandleButtonClicked::" + entityActionType);

            PerformEntityMenuActionSignal.Dispatch(entityActionType);
        }
        
        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }

        /// <summary>
        /// The view raises this after building its buttons, so hints are registered only once the
        /// buttons exist.
        /// </summary>
        private void HandleButtonsInitialized()
        {
            RegisterHints();
        }

        private void HandleEntityDeselected(int entityID)
        {
            RemoveHints();
            View.SetDeselectedEntityID(entityID);
            View.ToggleActive(false, false);
        }

        private void HandleEntitiesDeselected(System.Collections.Generic.List<int> entityIDs)
        {
            // A selected row, cleared by a tap, closes the menu as one deselected entity does, but
            // records no entity (-1), so the next selection rebuilds the row's buttons.
            HandleEntityDeselected(-1);
        }

        /// <summary>
        /// Any entity entering any state triggers a refresh, and InitializeView rebuilds from the
        /// current selection regardless of which entity changed.
        /// </summary>
        private void HandleEntityEnteredState(int entityID, EntityStateType type)
        {
            InitializeView(false);
        }

        private void HandleEntityUpgraded(int entityID)
        {
            // An instant upgrade leaves the state as it was, so the selected entity's new level and
            // prices are rebuilt here.
            if (entityID == EntityService.GetSelectedEntityID())
                InitializeView(false);
        }

        /// <summary>
        /// A new selection takes the full SetData path, which also passes the entity ID, before the
        /// menu is shown.
        /// </summary>
        private void HandleEntitySelected(int entityID)
        {
            InitializeView(true);
            View.ToggleActive(true, true);
        }

        private void InitializeView(bool setData = false)
        {
            var entityModel = EntityService.GetSelectedInstance();
            // With no selection, or a type lacking an info-view description, the menu is not
            // updated at all.
            if (entityModel != null && EntityInfoSetModel.EntityInfoViewDescriptions.ContainsKey(entityModel.Type))
            {
                var entityInfoViewImmutableModel = EntityInfoSetModel.EntityInfoViewDescriptions[entityModel.Type];
                var entityModelLevel = entityModel.Level;
                var entityName = string.Empty;
                
                // Types outside EntityTypes get a level suffix in smaller TextMeshPro text. A
                // stored level 2 becomes the level-3 name followed by the localized level word and
                // 3 in parentheses. Types in EntityTypes show only the name.
                if (!EntityInfoSetModel.EntityTypes.Contains(entityModel.Type))
                {
                    entityName = string.Format("{0} <size=23>({1} {2})</size>",
                        entityInfoViewImmutableModel.GetName(entityModelLevel + 1),
                        LocalizationModel.GetLocalizedValue(LocalizationTermType.Level),
                        entityModelLevel + 1);
                }
                else
                {
                    entityName = entityInfoViewImmutableModel.GetName(entityModelLevel + 1);   
                }
                
                // Both lookups index by key without a presence check, so the type and its current
                // state are expected to have entries.
                var menuInstances = EntityMenuSetModel.EntityActionsForStateInstances[entityModel.Type];
                var actions = menuInstances[entityModel.EntityState];

                // The entity is fetched again by selected ID so its type can be compared with the
                // tutorial's upgrade target; isUpdateObject is true only when they match.
                var entity = EntityService.GetInstance(EntityService.GetSelectedEntityID());
                var isUpdateObject = Tutorial.NeedUpgradeEntityType == entity.Type;
                
                if (setData)
                {
                    View.SetData(actions, Tutorial.Active, isUpdateObject, entityName, entityModel.ID);
                }
                else
                {
                    View.SetEntityName(entityName);
                    View.Initialize(actions, Tutorial.Active, isUpdateObject);
                }
            }
        }
    }
}
