/*
 * Keeps a dialog over each collector building on the home site in step with game state, and turns
 * taps on those dialogs into offload requests. The mediator listens to site start, tutorial end,
 * selection, repositioning, storage state, offload and once-per-second signals. On most of them it
 * rebuilds a pooled list of per-collector view data from the collector, entity, storage and
 * currency models. That list goes to the view's Initialize on site start or tutorial end, and to
 * UpdateView otherwise. The view keeps CollectorDialogView components keyed by entity ID beside
 * the base class's dialog objects, shows a dialog only while its collector is full or above its
 * collection threshold, and raises DialogClicked on a tap.
 */
using jalnemex.core.persistance;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.missions;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    /// <summary>
    /// Mediator for CollectorDialogSetView. The injected models and services are read on every
    /// refresh, so each refresh reflects the models' current state.
    /// </summary>
    public class CollectorDialogSetMediator : Mediator
    {
        [Inject]
        public CollectorDialogSetView View { get; set; }
        [Inject]
        public MapService MapService { get; set; }
        [Inject]
        public SortingOrderService SortingOrderService { get; set; }
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        [Inject]
        public HomeSiteStartedSignal HomeSiteStartedSignal { get; set; }
        [Inject]
        public EntityDeselectedSignal EntityDeselectedSignal { get; set; }
        [Inject]
        public EntitySelectedSignal EntitySelectedSignal { get; set; }
        [Inject]
        public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }
        [Inject]
        public StorageSetEnteredStateSignal StorageSetEnteredStateSignal { get; set; }
        [Inject]
        public OffloadCollectorSignal OffloadCollectorSignal { get; set; }
        [Inject]
        public CollectorOffloadedSignal CollectorOffloadedSignal { get; set; }
        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }
        [Inject]
        public Tutorial Tutorial { get; set; }
        [Inject]
        public TutorialFinishedSignal TutorialFinishedSignal { get; set; }
        [Inject]
        public IComponentRepository<EntityViewImmutableModel, EntityType> EntityViewImmutableModels { get; set; }
        [Inject]
        public IComponentRepository<CollectorMutableModel, int> CollectorMutableModels { get; set; }
        [Inject]
        public CollectorService CollectorService { get; set; }
        [Inject]
        public SecondPassedSignal SecondPassedSignal {get;set;}
        [Inject]
        public GameConfigs GameConfigs {get;set;}

        /// <summary>
        /// Each AddListener here has a matching RemoveListener in OnRemove, so a removed mediator
        /// leaves no handlers on the shared signals. The same holds for the view's DialogClicked
        /// event.
        /// </summary>
        public override void OnRegister()
        {
            HomeSiteStartedSignal.AddListener(HandleHomeSiteStartedSignal);
            TutorialFinishedSignal.AddListener(HandleTutorialFinishedSignal);
            EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
            EntitySelectedSignal.AddListener(HandleEntitySelectedSignal);
            EntityViewRepositionedSignal.AddListener(HandleEntityRepositionedSignal);
            StorageSetEnteredStateSignal.AddListener(HandleStorageSetEnteredStateSignal);
            CollectorOffloadedSignal.AddListener(HandleCollectorOffloadedSignal);
            // This once-per-second refresh is what brings the full and threshold flags to the view
            // as collectors fill over time, since no other event here reports that.
            SecondPassedSignal.AddListener(OnSecondPassed);
            View.DialogClicked += OnDialogClicked;
        }

        void OnSecondPassed(){
            UpdateView(true);            
        }

        /// <summary>
        /// Passes only the entity ID on. The mediator does no offloading itself; it reacts to
        /// CollectorOffloadedSignal separately.
        /// </summary>
        void OnDialogClicked(int entityID)
        {
            OffloadCollectorSignal.Dispatch(entityID);
        }
       
        public override void OnRemove()
        {
            View.DialogClicked -= OnDialogClicked;

            HomeSiteStartedSignal.RemoveListener(HandleHomeSiteStartedSignal);
            TutorialFinishedSignal.RemoveListener(HandleTutorialFinishedSignal);
            EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
            EntitySelectedSignal.RemoveListener(HandleEntitySelectedSignal);
            EntityViewRepositionedSignal.RemoveListener(HandleEntityRepositionedSignal);
            StorageSetEnteredStateSignal.RemoveListener(HandleStorageSetEnteredStateSignal);
            CollectorOffloadedSignal.RemoveListener(HandleCollectorOffloadedSignal);
            SecondPassedSignal.RemoveListener(OnSecondPassed);
        }

        /// <summary>
        /// The view gets its map and sorting services before the first Initialize call creates and
        /// positions dialogs.
        /// </summary>
        private void HandleHomeSiteStartedSignal()
        {
            View.SetServices(MapService, SortingOrderService);
            UpdateView(false);
        }

        /// <summary>
        /// Uses Initialize rather than UpdateView because UpdateView sends nothing to the view
        /// while the tutorial is active, so no collector dialogs exist yet when it ends.
        /// </summary>
        private void HandleTutorialFinishedSignal()
        {
            UpdateView(false);
        }
       
        /// <summary>
        /// Sends one entry per eligible collector: to View.UpdateView when update is true, or to
        /// View.Initialize when it is false. A collector is skipped if it has no config entry, has
        /// no saved entity model (this case is logged as an error), or has no view model for its
        /// entity type. Of the rest, only those in the Boosting or Idle state whose dialog config
        /// exists, and whose currency has a combined storage state, get an entry.
        /// </summary>
        private void UpdateView(bool update)
        {
            List<CollectorDialogSetView.CollectorDialogViewData> dialogViewData = ListPool<CollectorDialogSetView.CollectorDialogViewData>.Allocate();

            // While the tutorial runs, no dialog is created or updated.
            if (Tutorial.Active)
            {
                return;
            }

            for (int i = 0; i < CollectorMutableModels.Count(); ++i)
            {
                CollectorMutableModel collectorModel = CollectorMutableModels[i];
                int collectorID = collectorModel.BuildingID;
                CollectorConfigEntry config = CollectorService.GetConfigEntry(collectorID);
                if (config == null)
                {
                    continue;
                }

                CurrencyType collectorCurrencyType = CollectorService.GetCurrencyType(collectorID);
                EntityMutableModel collectorEntityModel = EntitySetModel.GetEntityModelByID(collectorID);
                if (collectorEntityModel == null)
                {
                    Debug.LogError("collector not saved");
                    continue;
                }
                EntityViewImmutableModel entityViewModel = EntityViewImmutableModels.GetByOwner(collectorEntityModel.Type);
                if (entityViewModel == null)
                {
                    continue;
                }

                // A collector in any other state produces no entry. The view only touches IDs that
                // are in the list, so an existing dialog for such a collector is left as it was.
                switch (collectorEntityModel.EntityState)
                {
                    case EntityStateType.Boosting:
                    case EntityStateType.Idle:

                        DialogType dialogType = config.DialogType;
                        DialogConfigEntry dialogConfigInfo = GameConfigs.Get<DialogConfigEntry>(dialogType);
                        // Checking with ContainsKey before indexing CombinedStateTypes avoids a
                        // KeyNotFoundException when storage has no combined state for this
                        // currency yet.
                        if (dialogConfigInfo != null && StorageSetModel.CombinedStateTypes.ContainsKey(collectorCurrencyType))
                        {
                            StorageStateType storageState = StorageSetModel.CombinedStateTypes[collectorCurrencyType];
                            // IsFull and IsAboveCollectionThreshold decide whether the view shows
                            // the dialog. StorageState decides whether the dialog is marked
                            // uncollectable.
                            CollectorDialogSetView.CollectorDialogViewData collectorDialogViewData = new CollectorDialogSetView.CollectorDialogViewData
                            {
                                EntityID = collectorID,
                                TutorialActive = Tutorial.Active,
                                EntitySize = entityViewModel.Size,
                                DialogType = dialogType,
                                EntityViewCoordinates = collectorEntityModel.Coordinates,
                                IsFull = CollectorService.IsCollectorFull(collectorID),
                                IsAboveCollectionThreshold = CollectorService.IsAboveCollectionThreshold(collectorID),
                                DialogPrefabPath = dialogConfigInfo.Path,
                                StorageState = storageState,
                                Icon = CurrencySetModel.GetIcon(collectorCurrencyType, false)
                            };

                            dialogViewData.Add(collectorDialogViewData);
                        }

                        break;
                }
            }

            // The same list builds dialogs on the Initialize path and refreshes or lazily creates
            // them on the UpdateView path.
            if (update)
            {
                View.UpdateView(dialogViewData);
            }
            else
            {
                View.Initialize(dialogViewData);
            }

            // The view uses the list synchronously, so the list goes back to ListPool once both
            // view calls have returned.
            ListPool<CollectorDialogSetView.CollectorDialogViewData>.Free(ref dialogViewData);
        }
        /// <summary>
        /// Reverses HandleEntitySelectedSignal. It turns the dialog back on and moves it to the
        /// entity's stored coordinates with the flag false, where the drag handler passes true. It
        /// then clears the selected look and refreshes every collector dialog.
        /// </summary>
        private void HandleEntityDeselectedSignal(int entityID)
        {
            EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(entityID);
            EntityType entityType = entityModel.Type;
            EntityViewImmutableModel entityViewModel = EntityViewImmutableModels.GetByOwner(entityType);
            int entityViewSize = entityViewModel.Size;
            Vector2 entityViewCoordinates = entityModel.Coordinates;

            View.SetDialogState(entityID, true);
            View.RepositionDialog(entityID, entityViewSize, entityViewCoordinates, false);
            View.SetSelectedView(entityID, false);
            UpdateView(true);
        }

        /// <summary>
        /// Hides the dialog while its building is selected and marks it selected, so the tap target
        /// does not stay over the selected building.
        /// </summary>
        private void HandleEntitySelectedSignal(int entityID)
        {
            View.SetDialogState(entityID, false);
            View.SetSelectedView(entityID, true);
        }

        /// <summary>
        /// Follows the building during a drag, using the position carried by the signal instead of
        /// the stored coordinates, with the last argument set to true.
        /// </summary>
        private void HandleEntityRepositionedSignal(int entityID, Vector2 position, bool isPlaceable)
        {
            EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(entityID);
            EntityType entityType = entityModel.Type;
            EntityViewImmutableModel entityViewModel = EntityViewImmutableModels.GetByOwner(entityType);
            int entityViewSize = entityViewModel.Size;
            View.RepositionDialog(entityID, entityViewSize, position, true);
        }
        /// <summary>
        /// The view ignores amounts whose ID has no dialog, such as offloads from collectors that
        /// never became active.
        /// </summary>
        private void HandleCollectorOffloadedSignal(OffloadedAmount amount)
        {
            View.OffloadCollector(amount);
        }
        /// <summary>
        /// A state change for any currency triggers a full refresh, because every entry's
        /// StorageState is read from StorageSetModel.
        /// </summary>
        private void HandleStorageSetEnteredStateSignal(CurrencyType currencyType, StorageStateType storageState)
        {
            UpdateView(true);
        }
    }

    /// <summary>
    /// Adds collector handling to EntityDialogSetView. collectorDialogViews maps entity IDs to
    /// their CollectorDialogView components, and DialogClicked relays taps from any of them.
    /// </summary>
    public class CollectorDialogSetView : EntityDialogSetView
    {
        public event System.Action<int> DialogClicked;

        private Dictionary<int, CollectorDialogView> collectorDialogViews = new Dictionary<int, CollectorDialogView>();
        private List<CollectorDialogViewData> viewData;

        /// <summary>
        /// Unlike Initialize, this creates a dialog for any entry that has none yet, so collectors
        /// that become full or pass the threshold later still get a dialog.
        /// </summary>
        internal void UpdateView(List<CollectorDialogViewData> list)
        {
            viewData = list;
            for (int i = 0; i < viewData.Count; ++i)
            {
                UpdateCollectorDialogView(viewData[i]);
            }
        }

        internal void Initialize(List<CollectorDialogViewData> list)
        {
            viewData = list;
            for (int i = 0; i < viewData.Count; ++i)
            {
                InitializeCollectorDialog(viewData[i]);
            }
        }
        /// <summary>
        /// Only collectors that are already full or above the threshold get a dialog at
        /// initialization. For example, an empty collector gets none here and gets one later
        /// through UpdateCollectorDialogView.
        /// </summary>
        void InitializeCollectorDialog(CollectorDialogViewData data)
        {
            if (data.IsFull || data.IsAboveCollectionThreshold)
            {
                CreateDialog(data.EntityID, data.DialogType, data.DialogPrefabPath);
                SetDialogImage(data.EntityID, data.Icon);
                RepositionDialog(data.EntityID, data.EntitySize, data.EntityViewCoordinates, false);
                UpdateCollectorDialogView(data);
            }
        }
        /// <summary>
        /// Gets or creates the entity's dialog object, repositions it, then sets its visibility.
        /// With IsAboveCollectionThreshold true and StorageState Full, active and collectable are
        /// both true, so the dialog is shown and SetUncollectable(true) marks it, because this
        /// currency's storage is full. With StorageState anything else, SetUncollectable(false) is
        /// passed.
        /// </summary>
        internal void UpdateCollectorDialogView(CollectorDialogViewData data)
        {
            bool active = data.IsFull || data.IsAboveCollectionThreshold;
            bool collectable = data.StorageState == StorageStateType.Full;

            if (!dialogGameObjects.ContainsKey(data.EntityID))
            {
                // When the base GetDialog returns an object for this dialog type, that object is
                // adopted for this entity and registered under its ID instead of a new one being
                // created.
                var dialog = GetDialog(data.DialogType);

                if (dialog == null)
                {
                    CreateDialog(data.EntityID, data.DialogType, data.DialogPrefabPath);
                    SetDialogImage(data.EntityID, data.Icon);
                }
                else
                {
                    dialogGameObjects[data.EntityID] = dialog;
                    collectorDialogViews[data.EntityID] = dialog.GetComponent<CollectorDialogView>();
                    collectorDialogViews[data.EntityID].SetEntityID(data.EntityID);
                }
            }
            RepositionDialog(data.EntityID, data.EntitySize, data.EntityViewCoordinates, false);

            // Hidden dialogs are not switched off here. The object is switched off only through
            // AnimationCallback, which is handed to ToggleActive.
            if (active)
            {
                dialogGameObjects[data.EntityID].SetActive(true);
            }
            if (collectorDialogViews.ContainsKey(data.EntityID))
            {
                collectorDialogViews[data.EntityID].SetUncollectable(active && collectable);
                collectorDialogViews[data.EntityID].ToggleActive(active, AnimationCallback);
            }
        }

        /// <summary>
        /// Indexes dialogGameObjects directly, so the entity must still have a dialog object when
        /// this is called back.
        /// </summary>
        private void AnimationCallback(int entityID, bool active)
        {
            dialogGameObjects[entityID].SetActive(active);
        }

        /// <summary>
        /// Selection signals fire for any entity. IDs without a collector dialog, such as other
        /// buildings, are ignored.
        /// </summary>
        public void SetSelectedView(int entityID, bool selected)
        {
            if (collectorDialogViews.ContainsKey(entityID))
            {
                collectorDialogViews[entityID].Selected = selected;
            }
        }

        /// <summary>
        /// Checks dialogGameObjects but reads collectorDialogViews. CreateDialog and
        /// UpdateCollectorDialogView fill the two together for each entity.
        /// </summary>
        internal void OffloadCollector(OffloadedAmount obj)
        {
            if (dialogGameObjects.ContainsKey(obj.ID))
            {
                CollectorDialogView collectorDialogView = collectorDialogViews[obj.ID];
                collectorDialogView.OffloadCollector(obj.Amount);
            }
        }

        /// <summary>
        /// After the base class creates the object, registers its component once per entity.
        /// ActionAdded keeps Clicked from receiving this handler twice when OnEnable has already
        /// subscribed the component.
        /// </summary>
        protected override void CreateDialog(int entityID, DialogType dialogType, string dialogPrefabPath)
        {
            base.CreateDialog(entityID, dialogType, dialogPrefabPath);

            if (!collectorDialogViews.ContainsKey(entityID))
            {
                var dialog = dialogGameObjects[entityID].GetComponent<CollectorDialogView>();
                if (!dialog.ActionAdded)
                {
                    dialog.Clicked += OnDialogClicked;
                    dialog.ActionAdded = true;
                }
                dialog.SetEntityID(entityID);
                collectorDialogViews.Add(entityID, dialog);
            }
        }

        /// <summary>
        /// Raises nothing when no mediator is subscribed.
        /// </summary>
        private void OnDialogClicked(int entityID)
        {
            if (DialogClicked != null)
            {
                DialogClicked(entityID);
            }
        }

        /// <summary>
        /// Does nothing for entities whose component has not been registered yet.
        /// </summary>
        void SetDialogImage(int entityID, Sprite icon)
        {
            if (collectorDialogViews.ContainsKey(entityID))
            {
                CollectorDialogView dialog = collectorDialogViews[entityID];
                dialog.SetIcon(icon);
            }
        }

        /// <summary>
        /// Taps are unsubscribed while disabled and subscribed again in OnEnable. ActionAdded is
        /// cleared here, so OnEnable subscribes these dialogs again.
        /// </summary>
        protected override void OnDisable()
        {
            foreach (var d in collectorDialogViews)
            {
                if (d.Value.ActionAdded)
                {
                    d.Value.Clicked -= OnDialogClicked;
                    d.Value.ActionAdded = false;
                }
            }
            base.OnDisable();
        }
        /// <summary>
        /// Subscribes only components whose ActionAdded is false, so no component ends up with a
        /// second handler.
        /// </summary>
        protected override void OnEnable()
        {
            foreach (var d in collectorDialogViews)
            {
                if (!d.Value.ActionAdded)
                {
                    d.Value.Clicked += OnDialogClicked;
                    d.Value.ActionAdded = true;
                }
            }
            base.OnEnable();
        }

        /// <summary>
        /// A value-type snapshot of one collector, built by the mediator on each refresh and copied
        /// into the list and into each method that reads it.
        /// </summary>
        public struct CollectorDialogViewData
        {
            public int EntityID;
            public int EntitySize;
            public DialogType DialogType;
            public Vector2 EntityViewCoordinates;
            public bool IsFull;
            public bool IsAboveCollectionThreshold;
            public string DialogPrefabPath;
            public StorageStateType StorageState;
            public Sprite Icon;
            public bool TutorialActive;
        }
    }
}
