/*
 * Manages one UpgradeDialogView per entity with an upgrade contract, on top of the base dialog
 * set. Initialize creates and places dialogs only for entities that lack one. SetViewDatas
 * destroys dialogs whose entity is missing from the new list, then pushes fresh data into the
 * rest. Clicks from each dialog are forwarded through DialogClicked with the entity ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.extensions;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.scene.site;
using UnityEngine;

namespace jalnemex.strategy.scene.site
{
    public class UpgradeDialogSetView : EntityDialogSetView
    {
        /// <summary>
        /// Kept in step with the base dialogGameObjects: an entry is added in CreateDialog and
        /// removed just before DestroyDialog.
        /// </summary>
        private Dictionary<int, UpgradeDialogView> upgradeDialogViews = new Dictionary<int, UpgradeDialogView>();

        public event Action<int> DialogClicked;

        private void OnDialogClicked(int entityID)
        {
            if (DialogClicked != null)
            {
                DialogClicked(entityID);
            }
        }

        internal void Initialize(List<ViewData> viewData)
        {
            for (var i = 0; i < viewData.Count; i++)
            {
                InitializeUpgradeDialog(viewData[i]);
            }
        }

        internal void InitializeUpgradeDialog(ViewData viewData)
        {
            var upgradeDialogView = upgradeDialogViews.TryGet(viewData.EntityID);

            if (upgradeDialogView == null)
            {
                CreateDialog(viewData.EntityID, viewData.DialogType, viewData.DialogViewPath);
                // New dialogs are placed at the stored coordinates with isPlaceable false.
                RepositionDialog(viewData.EntityID, viewData.BuildingSize, viewData.Coordinates, false);
                SetViewData(viewData);
            }
        }

        public void SetViewDatas(List<ViewData> viewDatas)
        {
            // An ID counts as dirty when it is in either dialog map but not in the new data.
            var contractedEntitieIDs = new HashSet<int>(viewDatas.Select(x => x.EntityID));
            var dirtyEntityIDs = new HashSet<int>();

            foreach (var pair in upgradeDialogViews)
            {
                var entityID = pair.Key;
                if (!contractedEntitieIDs.Contains(entityID))
                {
                    dirtyEntityIDs.Add(entityID);
                }
            }

            foreach (var pair in dialogGameObjects)
            {
                var entityID = pair.Key;
                if (!contractedEntitieIDs.Contains(entityID))
                {
                    dirtyEntityIDs.Add(entityID);
                }
            }

            foreach (var entityID in dirtyEntityIDs)
            {
                // Each dirty dialog is unsubscribed before it is removed and destroyed, so it no
                // longer reaches DialogClicked.
                upgradeDialogViews[entityID].Clicked -= OnDialogClicked;
                upgradeDialogViews.Remove(entityID);
                DestroyDialog(entityID);
            }

            // Data for an entity without a dialog is skipped by SetViewData; only Initialize
            // creates dialogs.
            foreach (var viewData in viewDatas)
            {
                SetViewData(viewData);
            }
        }

        private void SetViewData(ViewData viewData)
        {
            var upgradeDialogView = upgradeDialogViews.TryGet(viewData.EntityID);
            var dialogGO = dialogGameObjects.TryGet(viewData.EntityID);
            // Data reaches a dialog only when both its component and its game object are
            // registered.
            if (upgradeDialogView != null && dialogGO != null)
            {
                upgradeDialogView.SetViewData(viewData);
            }
        }

        protected override void CreateDialog(int entityID, DialogType dialogType, string dialogPrefabPath)
        {
            base.CreateDialog(entityID, dialogType, dialogPrefabPath);

            // The prefab created by the base must carry an UpgradeDialogView. Dictionary.Add
            // throws if the ID is already present, and InitializeUpgradeDialog checks for that
            // before calling this.
            UpgradeDialogView upgradeDialogView = dialogGameObjects[entityID].GetComponent<UpgradeDialogView>();
            upgradeDialogView.Clicked += OnDialogClicked;
            upgradeDialogViews.Add(entityID, upgradeDialogView);
        }

        /// <summary>
        /// Per-dialog snapshot built by the mediator; TimeLeft and TotalTime are seconds taken from
        /// the contract service.
        /// </summary>
        public class ViewData
        {
            public int EntityID;
            public float TimeLeft;
            public int BuildingSize;
            public DialogType DialogType;
            public string DialogViewPath;
            public Vector2 Coordinates;
            public float TotalTime;
            public bool freeSpeedUp;
            public string TimeText;
        }
    }
}
