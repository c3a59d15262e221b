/*
 * Keeps one dialog GameObject per entity ID under this view's transform, and also files every
 * created dialog in a pool grouped by dialog type. CreateDialog loads a prefab from Resources and
 * instantiates it for an entity that has no dialog yet. RecycleDialog hides a dialog and drops its
 * entity mapping but leaves it in its type pool, where GetDialog can hand it out again as the
 * first inactive entry. DestroyDialog removes a dialog from both maps and destroys it.
 * RepositionDialog reads the map and sorting services, so SetServices has to be called before it.
 */
using jalnemex.core.extensions;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.scene.site
{
    public class EntityDialogSetView : View
    {
        public SortingOrderService _sortingOrderService;
        public MapService _mapService;
        /// <summary>
        /// Holds the most recently loaded prefab; each CreateDialog call overwrites it.
        /// </summary>
        GameObject dialogPrefab = null;
        /// <summary>
        /// Entity ID to the dialog currently assigned to that entity.
        /// </summary>
        protected Dictionary<int, GameObject> dialogGameObjects = new Dictionary<int, GameObject>();
        /// <summary>
        /// Dialogs by type, including recycled ones that no longer belong to an entity.
        /// </summary>
        protected Dictionary<DialogType, List<GameObject>> dialogGameObjectPool = new Dictionary<DialogType, List<GameObject>>();

        public void SetServices(MapService mapService, SortingOrderService sortingOrderService)
        {
            _mapService = mapService;
            _sortingOrderService = sortingOrderService;
        }

        protected virtual void CreateDialog(int entityID, DialogType dialogType, string dialogPrefabPath)
        {
            // An entity that already has a dialog is left alone, and no prefab is loaded for it.
            if (!dialogGameObjects.ContainsKey(entityID))
            {
                dialogPrefab = UnityEngine.Resources.Load<GameObject>(dialogPrefabPath);
                UnityEngine.GameObject go = GameObject.Instantiate(dialogPrefab);
                // Parent first and then reset the local transform, so the dialog starts at this
                // view's origin with no rotation and unit scale.
                go.transform.SetParent(this.transform);
                go.transform.rotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                dialogGameObjects.Add(entityID, go);

                // The pool list for a type is created when the first dialog of that type is made.
                if (!dialogGameObjectPool.ContainsKey(dialogType))
                {
                    dialogGameObjectPool.Add(dialogType, new List<GameObject>());
                }
                dialogGameObjectPool[dialogType].Add(go);
            }
        }

        protected void DestroyDialog(int entityID)
        {
            GameObject dialogGO = dialogGameObjects.TryGet(entityID);
            // Only a dialog that is found is unregistered and destroyed.
            if (dialogGO != null)
            {
                DialogType dialogType = DialogType.None;
                // The keys are copied to a list so they can be indexed. The loop stops at the
                // first pool that holds the dialog, and None means no pool was found.
                List<DialogType> dialogKeys = new List<DialogType>(this.dialogGameObjectPool.Keys);
                for (int i = 0; i < dialogKeys.Count && dialogType == DialogType.None; i++)
                {
                    if (dialogGameObjectPool[dialogKeys[i]].Contains(dialogGO))
                    {
                        dialogType = dialogKeys[i];
                    }
                }
                // A dialog that is in no pool is still removed from the entity map and destroyed.
                if (dialogType != DialogType.None)
                {
                    dialogGameObjectPool[dialogType].Remove(dialogGO);
                }
                dialogGameObjects.Remove(entityID);
                dialogGO.Destroy();
            }
        }

        internal virtual void SetDialogState(int entityID, bool state)
        {
            if (dialogGameObjects.ContainsKey(entityID))
            {
                dialogGameObjects[entityID].SetActive(state);
            }
        }

        protected virtual void RecycleDialog(int entityID)
        {
            if (dialogGameObjects.ContainsKey(entityID))
            {
                var go = dialogGameObjects[entityID];
                // Deactivating the dialog makes GetDialog able to return it. It stays in its pool
                // list and under this transform.
                go.SetActive(false);
                dialogGameObjects.Remove(entityID);
            }
        }

        protected GameObject GetDialog(DialogType dialogType)
        {
            UnityEngine.GameObject go = null;
            if (dialogGameObjectPool.ContainsKey(dialogType))
            {
                List<GameObject> list = dialogGameObjectPool[dialogType];
                // Takes the first entry that is not null and not active. The result is null when
                // the type has no pool or every pooled dialog is active.
                for (int i = 0; i < list.Count && go == null; i++)
                {
                    var resGO = list[i];
                    if (resGO != null && !resGO.activeSelf)
                    {
                        go = resGO;
                    }
                }
            }
            return go;
        }

        internal virtual void RepositionDialog(int entityID, int entitySize, Vector2 coordinates, bool useOrderOffset = true)
        {
            // Skips silently when the entity has no dialog, the services or map model are missing,
            // or either tile size is zero.
            if (dialogGameObjects != null && dialogGameObjects.ContainsKey(entityID) && _mapService != null && _mapService.MapModel != null 
                && _mapService.MapModel.TileWidthWorld != 0 && _mapService.MapModel.TileHeightWorld != 0)
            {
                // The sorting order uses the coordinates plus the size offset. The world position
                // uses the raw coordinates.
                Vector2 offset = _mapService.GetCoordinateOffset(entitySize);
                Vector2 newCoordinates = coordinates + offset;
                Vector3 newPosition = _mapService.GetPosition(coordinates);
                int order = _sortingOrderService.GetOrder(newCoordinates, 0);

                // Use order offset to position unit above map objects
                if (useOrderOffset)
                {
                    order += _mapService.GetMovementOrderOffset();
                }

                Transform t = dialogGameObjects[entityID].transform;
                // z is forced to 0, whatever GetPosition returned.
                t.position = new Vector3(newPosition.x, newPosition.y, 0);
                _sortingOrderService.UpdateSortingOrder(order, 9999, t);
            }
        }
    }

}
