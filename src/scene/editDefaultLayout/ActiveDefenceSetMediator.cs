/*
 * Mediates the active defence set view. When the view reports a new defence, it is stored in a
 * repository and given its type, level, facing and an idle loop. Pooled unit sprites are then
 * spawned into its child transforms named "UnitSlot-..." with sorting orders derived from the
 * defence's own. When a defence is removed, its units are blanked and returned to the pool. Each
 * frame, Update turns every defence's Forward toward SetForwardVector in fixed steps. LateUpdate
 * then advances the sprite animation of each unit and of the defence itself.
 */
using System.Collections.Generic;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.ai;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.defence;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using core.spriteanimations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.editDefaultLayout
{
    public class ActiveDefenceSetMediator : Mediator
    {
        [Inject] public ActiveDefenceSetView View { get; set; }
        [Inject] public EntityViewRemovedSignal EntityViewRemovedSignal { get; set; }

        [Inject] public GameEntityService GameEntityService { get; set; }
        [Inject] public IComponentRepository<UnitData, EntityType> UnitDatas { get; set; }

        [Inject] public IResourceProvider ResourceProvider { get; set; }
        [Inject] public SpriteAnimiations SpriteAnimiations { get; set; }
        [Inject] public SortingOrderService SortingOrderService { get; set; }

        [Inject] public ICrudRepository<ActiveDefenceView> ActiveDefenceViews { get; set; }
        [Inject] public IComponentRepository<EntityAnimationSetup, EntityType> EntityAnimationSetups { get; set; }
        [Inject] public EntityService EntityService { get; set; }
        
        private const float RotationSpeedInDegrees = 360.0f; 

        /// <summary>
        /// Global removal is forwarded to the view's RemoveActiveDefenceView, while pooled units
        /// are returned only in the view's EntityRemoved handler.
        /// </summary>
        public override void OnRegister()
        {
            EntityViewRemovedSignal.AddListener(HandleEntityRemovedSignal);
            View.EntityAdded += ViewOnEntityAdded;
            View.EntityRemoved += ViewOnEntityRemoved;
        }

        public override void OnRemove()
        {
            EntityViewRemovedSignal.RemoveListener(HandleEntityRemovedSignal);
            View.EntityAdded -= ViewOnEntityAdded;
            View.EntityRemoved -= ViewOnEntityRemoved;
        }

        private void HandleEntityRemovedSignal(int entityID)
        {
            View.RemoveActiveDefenceView(entityID);
        }

        private void ViewOnEntityAdded(ActiveDefenceView view)
        {
            ActiveDefenceViews.Add(view);

            // Both lists come from a pool and are freed together at the end of the method.
            var slots = ListPool<Transform>.Allocate();
            var ids = ListPool<string>.Allocate();
            // The view's ID is treated as a building ID when asking for its type and level.
            var gameEntity = GameEntity.Building(view.ID);
            view.EntityType = GameEntityService.GetEntityType(gameEntity);
            view.Level = GameEntityService.GetLevel(gameEntity);
            // Forward and SetForwardVector start out equal, so Update sees a zero angle and does
            // not rotate the defence until SetForwardVector changes.
            view.Forward = Vector2.one;
            view.SetForwardVector = Vector2.one;
            view.AnimationRequest = AnimationRequest.Loop(AnimationType.Idle);
            
            var go = view.gameObject;
            // The loop below pairs slots[i] with ids[i], so the lookup is expected to fill both
            // lists in step. Units is replaced with a new list only when a match is found;
            // otherwise it keeps whatever value it had.
            if (go.transform.FindChildrenAdvanced("UnitSlot-(\\w*)", slots, ids))
            {
                view.Units = new List<UnitInstanceView>();
            }
            
            for (int i = 0; i < slots.Count; i++)
            {
                var slot = slots[i];
                var entityTypeName = ids[i];
                // Slot names that parse to EntityType.None get no unit.
                var entityType = EnumParser.Default.GetEnumElementFromName<EntityType>(entityTypeName);

                if (entityType != EntityType.None)
                {
                    var definition = UnitDatas.GetByOwner(entityType);
                    var pooled = ResourceProvider.Get(definition.PrefabPath);
                    

                    // A missing or not-ready pooled object leaves that slot empty, and no sub-view
                    // is pushed for it.
                    if (!pooled.IsNullOrNotReady())
                    {
                        // The object is parented without keeping its world position, and its local
                        // position is then zeroed so it sits exactly at the slot's origin.
                        pooled.AsTransform().SetParent(slot, false);
                        pooled.AsTransform().localPosition = Vector3.zero;

                        var unitView = new UnitInstanceView
                        {
                            PooledUnityObject = pooled,
                            EntityType = entityType
                        };
                        unitView.SetAnimationRequest(new AnimationRequest()
                        {
                            AnimationType = AnimationType.Idle,
                            AnimationPlaybackType = AnimationPlaybackType.Loop
                        });

                        var spriteRenderer =  unitView.GetMainSpriteRenderer();
                        // The body uses 245 and the shadow uses 230 against the same base
                        // SortingOrder, which keeps the shadow drawn beneath the unit.
                        SortingOrderService.UpdateSpriteRendererSortingOrder(view.SortingOrder, 245, spriteRenderer);
                        SortingOrderService.UpdateSortingOrder(view.SortingOrder, 245, spriteRenderer.transform);
                        
                        spriteRenderer =  unitView.GetShadowSpriteRenderer();
                        SortingOrderService.UpdateSpriteRendererSortingOrder(view.SortingOrder, 230, spriteRenderer);
                        SortingOrderService.UpdateSortingOrder(view.SortingOrder, 230, spriteRenderer.transform);
                        
                        view.PushSubView(unitView);
                    }
                }
            }
            
            ListPool<string>.Free(ref ids);
            ListPool<Transform>.Free(ref slots);
        }

        /// <summary>
        /// Each unit's sprite is set to empty before its pooled object is returned. The list is
        /// then cleared, so a second removal finds nothing to return again.
        /// </summary>
        private void ViewOnEntityRemoved(ActiveDefenceView activeDefenceView)
        {
            ActiveDefenceViews.Remove(activeDefenceView);
            
            if (activeDefenceView.Units.IsNullOrEmpty() == false)
            {
                for (int i = 0; i < activeDefenceView.Units.Count; i++)
                {
                    var unitInstanceView = activeDefenceView.Units[i];
                    unitInstanceView.ApplySpriteInfo(SpriteInfo.Empty());
                    ResourceProvider.Return(ref unitInstanceView.PooledUnityObject);
                }

                activeDefenceView.Units.Clear();
            }
        }

        /// <summary>
        /// Rotation moves 3 degrees per frame toward the target and does not scale with frame time.
        /// For example, with Forward (1,1) and a target of (1,0), the signed angle is -45, so the
        /// step becomes -3. It takes about 14 frames before the angle is within 3 degrees and
        /// rotation stops.
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < View.Views.Count(); i++)
            {
                var activeDefenceView = View.Views[i];
                var angle = Vector2.SignedAngle(activeDefenceView.Forward, activeDefenceView.SetForwardVector);
                
                //Hack: Stop rotation if the rotation looks same
                var rotationHackValue = 3.0f;
                if( Mathf.Abs(angle) > rotationHackValue )
                {
                    if (angle < 0)
                    {
                        rotationHackValue *= -1;
                    }

                    var angleVector3 = Quaternion.AngleAxis(rotationHackValue, Vector3.forward) * activeDefenceView.Forward;
                    activeDefenceView.Forward = angleVector3;
                }
            }
        }

        /// <summary>
        /// For each defence, the unit animations are advanced first, and then the defence's own
        /// sprite is picked from a pooled request. Both pooled objects are freed at the end of
        /// every iteration.
        /// </summary>
        private void LateUpdate()
        {
            for (int i = 0; i < View.Views.Count(); i++)
            {
                var activeDefenceView = View.Views[i];
                
                if (activeDefenceView.Units.IsNullOrEmpty() == false)
                {
                    for (int j = 0; j < activeDefenceView.Units.Count; j++)
                    {
                        var unitView = activeDefenceView.Units[j];
                        SpriteAnimiations.SetSpriteAnimation(unitView);
                    }
                }

                var spriteAnimationRequest = SharedPools.Default<SpriteAnimationRequest>().Allocate();
                activeDefenceView.GetSpriteAnimationRequest(spriteAnimationRequest);

                if (EntityService.IsUnderConstruction(activeDefenceView.ID))
                {
                    // While the building is under construction, the animation is pinned to its
                    // first frame.
                    spriteAnimationRequest.Frame = 0;
                }

                var spriteInfo = SharedPools.Default<SpriteInfo>().Allocate();
                var animationError = SpriteAnimiations.GetNextSprite(spriteAnimationRequest, spriteInfo);
                // On any animation error the previous sprite stays in place.
                if (animationError == AnimationError.NONE)
                {
                    var newSpriteInfo = spriteInfo; 
                    ((ISpriteAnimator)activeDefenceView).ApplySpriteInfo(newSpriteInfo);
                }

                SharedPools.Default<SpriteInfo>().Free(ref spriteInfo);
                SharedPools.Default<SpriteAnimationRequest>().Free(ref spriteAnimationRequest);
            }
        }
    }
}
