/*
 * Keeps one obstacle dialog per entity in step with a list of view data. SetViewDatas first
 * gathers every ID that is missing from the new list but present in ObstacleDialogViews or in the
 * inherited dialogGameObjects, then removes and destroys those dialogs. It then creates dialogs
 * for IDs that have none and pushes data and position to each one. The CreateDialog override reads
 * the game object that the base call stored, so it must run after that call.
 */
using jalnemex.core.extensions;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.obstacle;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.context.api;
using UnityEngine;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.scene.homesite
{
    public class ObstacleDialogSetView : EntityDialogSetView
    {
        /// <summary>
        /// Keyed by entity ID and filled only by CreateDialog, so each entry has a matching game
        /// object in dialogGameObjects.
        /// </summary>
        public Dictionary<int, ObstacleDialogView> ObstacleDialogViews = new Dictionary<int, jalnemex.strategy.entity.obstacle.ObstacleDialogView>();
    
        public void SetViewDatas(List<ViewData> viewDatas)
        {
            // A set, so a duplicate EntityID in the list counts once here.
            var newIds = new HashSet<int>(viewDatas.Select((x) => x.EntityID));
            var toRemove = new HashSet<int>();

            foreach (var kvp in ObstacleDialogViews)
            {
                int id = kvp.Key;

                if (!newIds.Contains(id))
                {
                    toRemove.Add(id);
                }
            }

            // Scanning the game objects as well catches dialogs that have no ObstacleDialogView
            // entry.
            foreach (var kvp in dialogGameObjects)
            {
                int id = kvp.Key;

                if (!newIds.Contains(id))
                {
                    toRemove.Add(id);
                }
            }

            // Removal is deferred to this loop because removing from a dictionary while a foreach
            // enumerates it throws InvalidOperationException.
            foreach (var id in toRemove)
            {
                ObstacleDialogViews.Remove(id);
                DestroyDialog(id);
            }

            foreach (var viewData in viewDatas)
            {
                var dialog = ObstacleDialogViews.TryGet(viewData.EntityID);

                // A null result means no view is recorded for this ID yet.
                if (dialog == null)
                {
                    CreateDialog(viewData.EntityID, viewData.DialogType, viewData.DialogViewPath);
                }

                // Content is pushed only when both the view and its game object exist, but the
                // dialog is repositioned either way.
                SetViewData(viewData);
            }

        }

        private void SetViewData(ViewData viewData)
        {
            var dialog = ObstacleDialogViews.TryGet(viewData.EntityID);
            var dialogGameObject = dialogGameObjects.TryGet(viewData.EntityID);

            if (dialog != null && dialogGameObject != null)
            {
                dialog.SetViewData(viewData);
            }

            RepositionDialog(viewData.EntityID, viewData.BuildingSize, viewData.Coordinates, true);
        }

        protected override void CreateDialog(int entityID, DialogType dialogType, string dialogPrefabPath)
        {
            base.CreateDialog(entityID, dialogType, dialogPrefabPath);

            // The base call must already have stored the object under entityID, or this indexer
            // throws; Add throws if the ID is already present.
            var obstacleDialogView = dialogGameObjects[entityID].GetComponent<ObstacleDialogView>();
            ObstacleDialogViews.Add(entityID, obstacleDialogView);
        }

        /// <summary>
        /// Passed whole to ObstacleDialogView.SetViewData; BuildingSize and Coordinates also drive
        /// RepositionDialog.
        /// </summary>
        public class ViewData
        {
            public int BuildingSize;
            public UnityEngine.Vector2 Coordinates;
            public DialogType DialogType;
            public string DialogViewPath;
            public int EntityID;
            public float TimeLeft;
            public string TimeText;
            public float TotalTime;
        }
    }
}
