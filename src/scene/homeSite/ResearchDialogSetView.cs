/*
 * Shows or hides one research-progress dialog per entity. For an entity with no dialog,
 * SetViewData first takes an object of the dialog type from GetDialog, and creates a new one only
 * when none comes back. It then positions the dialog and sets its active state. A hidden dialog is
 * dropped from both dictionaries, so that entity goes through the lookup again next time. A shown
 * dialog receives the time text and fill.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.site;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    public class ResearchDialogSetView : EntityDialogSetView
    {
        public Dictionary<int, ResearchDialogView> ResearchDialogViews = new Dictionary<int, ResearchDialogView>();

        protected override void CreateDialog(int entityID, DialogType dialogType, string dialogPrefabPath)
        {
            base.CreateDialog(entityID, dialogType, dialogPrefabPath);

            // The base call must already have stored the game object under entityID, or this
            // indexer throws.
            var researchDialogView = dialogGameObjects[entityID].GetComponent<ResearchDialogView>();

            ResearchDialogViews.Add(entityID, researchDialogView);
        }

        public void SetViewDatas(List<ViewData> viewDatas)
        {
            foreach (var viewData in viewDatas)
            {
                SetViewData(viewData);
            }
        }

        private void SetViewData(ViewData viewData)
        {
            var shouldShow = viewData.IsDialogVisible;

            if (!dialogGameObjects.ContainsKey(viewData.EntityId))
            {
                var dialogType = viewData.DialogType;
                // A non-null result is an existing game object of this dialog type. It is
                // reassigned to this entity below.
                var dialog = GetDialog(dialogType);

                //create this entity's dialog
                if (dialog == null)
                {
                    CreateDialog(viewData.EntityId, dialogType, viewData.DialogPrefabPath);
                }
                //reuse an existing dialog for this entity
                else
                {
                    dialogGameObjects[viewData.EntityId] = dialog;
                    ResearchDialogViews[viewData.EntityId] = dialog.GetComponent<ResearchDialogView>();
                }
            }

            // Positioning happens before the visibility check, so hidden dialogs are moved as
            // well.
            RepositionDialog(viewData.EntityId, viewData.EntitySize, viewData.EntityViewCoordinates);
            dialogGameObjects[viewData.EntityId].SetActive(shouldShow);

            // The entries are dropped while the game object stays inactive, so the entity is
            // detached from it.
            if (!shouldShow)
            {
                dialogGameObjects.Remove(viewData.EntityId);
                ResearchDialogViews.Remove(viewData.EntityId);
            }
            else
            {
                var dialog = ResearchDialogViews[viewData.EntityId];
                dialog.UpdateProgress(viewData.TimeLeftText, viewData.Fill);
            }
        }

        public class ViewData : BaseDialogViewData
        {
            /// <summary>
            /// Elapsed fraction as computed by the mediator: 0 at the start, 1 when no time is
            /// left.
            /// </summary>
            public float Fill;
            public string TimeLeftText;
        }
    }
}
