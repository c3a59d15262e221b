/*
 * Keeps at most one pooled health-bar dialog per game entity, in a repository keyed by entity.
 * SetHealthDialogValues decides on each update whether to spawn, refresh or fade out a dialog.
 * Dialogs are placed either from tile coordinates through MapService or from a world position.
 * Removal takes two steps: Remove(DialogView) starts the fade, and its callback calls
 * Remove(GameEntity), which returns the prefab instance and the pooled record. The derived view
 * fades out dialogs that have stayed unchanged for dialogDisplayTimeInSeconds.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
    public class BaseHealthDialogSetView : View
    {
        /// <summary>
        /// Created in Awake, keyed by entity; the three services below stay null until SetServices
        /// is called.
        /// </summary>
        protected IUnindexedComponentRepository<DialogView, core.GameEntity> Views;
        protected IResourceProvider ResourceProvider;
        protected SortingOrderService SortingOrderService;
        protected MapService MapService;

        [SerializeField] 
        protected float dialogDisplayTimeInSeconds = 3f;
        
        [SerializeField] 
        protected float dialogFadeInTimeInSeconds = 1f;
        
        [SerializeField] 
        protected float dialogFadeOutTimeInSeconds = 1f;

        public void SetServices(MapService mapService, SortingOrderService sortingOrderService, IResourceProvider provider)
        {
            MapService = mapService;
            SortingOrderService = sortingOrderService;
            ResourceProvider = provider;
        }

        protected override void Awake()
        {
            base.Awake();
            Views = new UnindexedComponentRepository<DialogView, core.GameEntity>(x => x.GameEntity);
        }

        public void SetHealthDialogValues(HealthDialogViewData viewData)
        {
            DialogView dialogView = Views.FindByKey(viewData.Entity);
            bool hasDialogView = dialogView != null;
            // Hitpoints within 0.01 of zero count as dead, and within 0.01 of the maximum count as
            // full; e.g. with a maximum of 100, 0.005 is dead and 99.995 is full.
            bool fillDialogHitpoints = Math.Abs(viewData.Hitpoints) < 0.01f;
            bool isMaxHitpoints = Math.Abs(viewData.Hitpoints - viewData.MaxHitpoints) < 0.01d;
            
            // No dialog is shown for a full or dead entity; e.g. with a maximum of 100, 60
            // hitpoints spawns a dialog, while 100 or 0 only removes an existing one.
            if (!hasDialogView && !fillDialogHitpoints && !isMaxHitpoints)
            {
                SpawnHealthDialog(viewData);
            }
            else if (hasDialogView)
            {
                if (fillDialogHitpoints || isMaxHitpoints)
                {
                    Remove(dialogView);
                }
            }

            // Uses the flag taken before spawning, so a new dialog is not updated twice; an
            // existing dialog is still refreshed while its fade-out begins.
            if (hasDialogView)
            {
                RepositionDialog(viewData.Entity, viewData.Position);
                UpdateValues(viewData, dialogView);
                
                // For an ordinary value change this cancels a pending timeout fade, so the dialog
                // stays and UpdateValues has restarted its timer.
                StopRemoving(dialogView, fillDialogHitpoints || isMaxHitpoints);
            }
        }

        public virtual void RepositionDialog(core.GameEntity gameEntity, Vector2 coordinates)
        {
            DialogView dialogView = Views.FindByKey(gameEntity);

            if (dialogView == null)
            {
                return;
            }

            // The tile coordinate is shifted by an offset that depends on the dialog size, then
            // converted to a world position; the sorting order uses the same shifted coordinate.
            Vector2 tileCoordOffset = MapService.GetCoordinateOffset(dialogView.Size);
            Vector2 finalTileCoordOffset = coordinates + tileCoordOffset;
            Vector3 worldPos = MapService.GetPosition(finalTileCoordOffset);
            int entityOrder = SortingOrderService.GetOrder(finalTileCoordOffset);
            Transform dialogTransform = dialogView.PooledUnityObject.AsTransform();

            // z is set to 0.
            dialogTransform.position = new Vector3(worldPos.x, worldPos.y);
            SortingOrderService.UpdateSortingOrder(entityOrder, 9999, dialogTransform);
        }
        
        public virtual void RepositionDialogWorldCoordinates(core.GameEntity gameEntity, Vector3 coordinates)
        {
            DialogView dialogView = Views.FindByKey(gameEntity);

            if (dialogView == null)
            {
                return;
            }
            
            // Lifts the dialog above the unit by half its size, minus 0.3 for larger sizes: size 1
            // gives 0.5, size 3 gives 1.2.
            float offsetY = dialogView.Size == 1 
                ? dialogView.Size / 2f
                : dialogView.Size / 2f - 0.3f;
            Vector3 bottomLeftPosition = coordinates + new Vector3(0, offsetY);
            int entityOrder = SortingOrderService.GetOrder(bottomLeftPosition);
            Transform dialogTransform = dialogView.PooledUnityObject.AsTransform();
            
            if (dialogView.PooledUnityObject == null || dialogTransform == null)
            {
                return;
            }
            
            dialogTransform.position = new Vector3(bottomLeftPosition.x, bottomLeftPosition.y);
            SortingOrderService.UpdateSortingOrder(entityOrder, 9999, dialogTransform);
        }
        
        protected void SpawnHealthDialog(HealthDialogViewData viewData)
        {
            string path = viewData.PrefabPath;

            PooledUnityObject pooledUnityObject = ResourceProvider.Get(path);

            if (pooledUnityObject == null)
            {
                return;
            }

            HealthDialogView healthDialogView = pooledUnityObject.GetComponent<HealthDialogView>();

            if (healthDialogView != null)
            {
                healthDialogView.Show(dialogFadeInTimeInSeconds);
            }
            
            Transform pooledUnityObjectTransform = pooledUnityObject.AsTransform();

            if (pooledUnityObjectTransform != null)
            {
                // With false the instance keeps its local transform values instead of being
                // adjusted to hold its world position.
                pooledUnityObjectTransform.SetParent(transform, false);
            }

            DialogView view = SharedPools.Default<DialogView>().Allocate();
            view.IsRemoving = false;
            view.GameEntity = viewData.Entity;
            view.PooledUnityObject = pooledUnityObject;
            view.Size = viewData.Size;
            // Must be registered before RepositionDialog, which looks the dialog up by entity and
            // returns early if it is missing.
            Views.Add(view);

            UpdateValues(viewData, view);
            RepositionDialog(viewData.Entity, viewData.Position);
        }

        public void ClearAll()
        {
            // Removals are started from a pooled snapshot, so the loop does not depend on Views
            // changing while dialogs are removed.
            List<DialogView> temp = ListPool<DialogView>.Allocate();
            Views.FillData(temp);

            for (int i = 0; i < temp.Count; i++)
            {
                DialogView view = temp[i];
                Remove(view);
            }

            ListPool<DialogView>.Free(ref temp);
        }

        protected void UpdateValues(HealthDialogViewData viewData, DialogView item)
        {
            PooledUnityObject pooledUnityObject = item.PooledUnityObject;

            if (pooledUnityObject.IsNullOrNotReady())
            {
                return;
            }

            HealthDialogView healthDialogView = pooledUnityObject.GetComponentInChildren<HealthDialogView>();
            // e.g. 30 of 120 hitpoints gives 0.25, which sets both the fill and the colour.
            float normalizedHitpoints = viewData.Hitpoints / viewData.MaxHitpoints;

            if (healthDialogView == null)
            {
                return;
            }

            healthDialogView.SetNormalizedHitpoints(normalizedHitpoints);
            healthDialogView.SetHitpointColor(normalizedHitpoints);
            // Resets the display timer that HealthDialogSetView.Update checks, on every value
            // change.
            item.SpawnTime = DateTime.Now;
        }
        
        protected void Remove(DialogView view)
        {
            if(view == null)
            {
                return;
            }
            
            HealthDialogView healthDialogView = view.PooledUnityObject.GetComponentInChildren<HealthDialogView>();
            // The entry stays in Views until the fade-out callback fires and Remove(GameEntity)
            // releases it.
            healthDialogView.FadeRemove(dialogFadeOutTimeInSeconds, () => Remove(view.GameEntity));
        }

        protected void StopRemoving(DialogView view, bool proceed)
        {
            // proceed is true when the dialog is meant to go, so an ongoing fade is left alone.
            if (view == null || proceed)
            {
                return;
            }
                
            HealthDialogView healthDialogView = view.PooledUnityObject.GetComponentInChildren<HealthDialogView>();
            healthDialogView.StopRemoving();
            view.IsRemoving = false;
        }

        protected bool Remove(core.GameEntity gameEntity)
        {
            DialogView view = Views.FindByKey(gameEntity);

            if (view == null)
            {
                return false;
            }

            // The prefab instance goes back to the resource provider and the record goes back to
            // its pool; the method returns false if the entity has no dialog.
            ResourceProvider.Return(ref view.PooledUnityObject);
            view.PooledUnityObject = null;
            bool isRemoved = Views.Remove(view);
            SharedPools.Default<DialogView>().Free(ref view);
            return isRemoved;
        }

        protected class DialogView
        {
            public core.GameEntity GameEntity;
            public PooledUnityObject PooledUnityObject;
            public int Size;
            public DateTime SpawnTime;
            /// <summary>
            /// Set while a fade-out is pending, so the timeout check does not start the fade again
            /// each frame.
            /// </summary>
            public bool IsRemoving;
        }
    }
    public class HealthDialogSetView : BaseHealthDialogSetView
    {
        protected void Update()
        {
            List<DialogView> temp = ListPool<DialogView>.Allocate();
            
            for (int i = 0; i < Views.Count(); i++)
            {
                DialogView view = Views[i];

                // e.g. with the default 3 seconds, a dialog last updated at time T starts fading
                // after T+3 and, with the default fade-out, is gone about a second later.
                if (view.SpawnTime.AddSeconds(dialogDisplayTimeInSeconds) < DateTime.Now)
                {
                    temp.Add(view);
                }
            }

            // Fades start only after the scan, which keeps removals out of the loop over Views.
            for (int i = 0; i < temp.Count; i++)
            {
                DialogView view = temp[i];
                if (!view.IsRemoving)
                {
                    view.IsRemoving = true;
                    Remove(view);
                }
            }

            ListPool<DialogView>.Free(ref temp);
        }
    }
}
