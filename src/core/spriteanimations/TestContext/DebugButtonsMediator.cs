/*
 * Drives a debug scene for previewing entity sprite animations. On registration it fills the view
 * with one unit button per entity view model and wires the view's unit, level and animation
 * callbacks. Choosing a unit or a level rebuilds the preview through UpdateEntity. UpdateEntity
 * hands the old view root back to the resource provider, builds a new GameEntityView from the
 * model's level-keyed prefab and sprite paths, and lists the animation names found for that
 * prefab. Each frame, Update turns the preview toward the mouse and plays an attack on
 * right-click, and LateUpdate pushes the view's animator parts to SpriteAnimiations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.collections;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.buildings;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.services;
using UnityEngine;

namespace core.spriteanimations.TestContext
{
    public class DebugButtonsMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject] public DebugButtonsView DebugButtonsView { get; set; }
        [Inject] public IComponentRepository<EntityAnimationSetup, string> AnimationDescriptions { get; set; }
        [Inject] public SpriteAnimiations SpriteAnimiations { get; set; }

        /// <summary>
        /// View stays null until the first unit is selected, and both Update and LateUpdate check
        /// for that before touching it.
        /// </summary>
        public GameEntityView View;
        public string Type;
        public int CurrentLevel;
        [Inject] public IResourceProvider ResourceProvider { get; set; }
        [Inject] public IComponentRepository<EntityViewImmutableModel, EntityType> EntityViewImmutableModels { get; set; }
        /// <summary>
        /// Holds the model ID of the selected unit, so a later level click rebuilds the same unit.
        /// </summary>
        public int CurrentViewID;

        public override void OnRegister()
        {
            base.OnRegister();

            // The view's callbacks are plain Action fields, so each assignment replaces any
            // handler set earlier.
            DebugButtonsView.OnUnitSelected += OnUnitSelected;
            DebugButtonsView.LevelSelected += LevelSelected;
            DebugButtonsView.AnimationSelected += AnimationSelected;

            var viewDatas = new List<DebugButtonsView.DebugButtonsViewData>();
            // The repository is walked by position from 0 to Count()-1, but each button stores the
            // model's own ID, and UpdateEntity later looks the model up by that ID, not by
            // position.
            for (var i = 0; i < EntityViewImmutableModels.Count(); i++)
            {
                var immutableModel = EntityViewImmutableModels[i];
                // Every entry gets the same fixed list of levels 0 to 29, built by
                // Enumerable.Range(0, 30), whatever levels the model actually defines paths for.
                viewDatas.Add(new DebugButtonsView.DebugButtonsViewData()
                {
                    ID = immutableModel.ID,
                    Name = immutableModel.Type.ToString(),
                    Levels = Enumerable.Range(0, 30).ToList()
                });
            }

            DebugButtonsView.SetViewData(viewDatas);
        }

        private void AnimationSelected(string s1)
        {
            // string.Intern returns the runtime's shared instance for this text, so equal names
            // from different buttons give the same reference.
            View.SetAnimationRequest(AnimationRequest.Loop(string.Intern(s1)));
        }

        private void LevelSelected(int i1)
        {
            CurrentLevel = i1;
            // If no unit has been chosen yet, CurrentViewID is still 0, so the model with ID 0 is
            // requested.
            UpdateEntity(CurrentViewID, CurrentLevel);
        }

        /// <summary>
        /// The path lookups read the CurrentLevel field while SetLevel receives the level argument;
        /// both callers assign CurrentLevel first, so the two agree.
        /// </summary>
        protected void UpdateEntity(int id, int level)
        {
            // The previous preview is cleared and its root returned before any lookup. If a lookup
            // below then fails, the method leaves the old View object assigned but emptied.
            if (this.View != null)
            {
                View.ClearSprites();
                ResourceProvider.Return(ref View.Root);
            }
            var immutableModel = EntityViewImmutableModels.GetByID(id);

            // When no prefab path is found for CurrentLevel the method stops here, and the
            // animation list keeps whatever it showed before.
            if (!immutableModel.PrefabPath.GetByLessOrEqualKey(CurrentLevel, out var prefabPath))
            {
                return;
            }
            
            if (!immutableModel.SpritePath.GetByLessOrEqualKey(CurrentLevel, out var spritePath))
            {
                return;
            }

            this.View = new GameEntityView();
            View.SetLevel(level);
            View.EntityType = immutableModel.Type;
            // The setup object is borrowed from a shared pool and returned right after
            // GetEntityView, so nothing may keep a reference to it past the Free call.
            var setup = SharedPools.Default<EntityViewSetup>().Allocate();
            setup.Buffer = View;
            setup.GameEntity = GameEntityExtensions.Get(immutableModel.Type, 1);
            setup.EntityType = immutableModel.Type;
            setup.PrefabPath = prefabPath.Value;
            setup.SpritePath = spritePath.Value;
            var instance = SpriteAnimiations.GetEntityView(setup) >= 0;
            SharedPools.Default<EntityViewSetup>().Free(ref setup);
            // Every rebuilt preview starts with the idle pattern and a looping idle request,
            // whatever level was chosen.
            View.SetPattern(AnimatorPartSettings.Idle); 
            View.SetAnimationRequest(AnimationRequest.Loop(AnimationType.Idle));


            // Animation descriptions are keyed by the last segment of the prefab path, for example
            // "a/b/c" gives "c". A path with no '/' is used whole.
            var arr = prefabPath.Value.Split('/');
            var str = arr.LastOrDefault();
            var description = this.AnimationDescriptions.GetByOwner(str);
            var list = new List<string>();

            // A missing description or parts map leaves the list empty, which still clears the old
            // animation buttons in the view.
            if (description!=null&&description.Parts!=null)
            {
                var objectParts = description.Parts.Values().Where(part => part!=null);
                // Flattens the animations of every non-null part into their AnimationType names.
                // Distinct keeps one entry for a name that several parts share.
                var animations = objectParts.SelectMany(part=>part.Animations.Values(), (part, animation)=>animation.AnimationType);
                list.AddRange(animations.Distinct());
            }
            
            DebugButtonsView.SetAnimations(list);

            // If GetEntityView produced no root, the view is built but nothing is placed in the
            // scene.
            if (this.View.Root == null)
            {
                return;
            }
            
            // Needs a scene object named "UnitHolder". GameObject.Find returns null without one,
            // and reading .transform then throws.
            var unitHolder = GameObject.Find("UnitHolder").transform;
            var asTransform = View.Root.AsTransform();
            asTransform.SetParent(unitHolder, false);
            // SetParent with worldPositionStays false, followed by a zero localPosition, puts the
            // unit exactly at the holder's origin.
            asTransform.localPosition = Vector3.zero;
        }

        private void OnUnitSelected(int i1)
        {
            // Picking a new unit always resets the preview to level 0.
            CurrentLevel = 0;
            CurrentViewID = i1;
            UpdateEntity(i1, CurrentLevel);
        }

        /// <summary>
        /// This runs every frame and does nothing until a unit has been selected and its view is
        /// ready.
        /// </summary>
        public void Update()
        {
            if (View == null || !View.Ready())
            {
                return;
            }

            // Mouse button 1 is the right button; its release queues a single attack on top of the
            // current loop.
            if (Input.GetMouseButtonUp(1))
            {
                View.SetAnimationRequest(AnimationRequest.Once(AnimationType.Attack), true);
            }

            var currentPosition = View.Root.AsTransform().position;
            // The mouse is converted to world space and z is forced to 0 so the facing lies in the
            // XY plane. For example, a unit at (2,1,0) and a mouse point at (5,5,-10) give a
            // direction of (3,4,0).
            var destination = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            destination.z = 0f;
            var direction = destination - currentPosition;
            View.SetForward(direction);
            View.SetSortingOrder(SortingOrderService.Default, CurrentLevel);
        }

        public void LateUpdate()
        {
            // The pooled list is freed on every path, including frames where no view exists yet.
            var parts =  ListPool<AnimatorPart>.Allocate();
            if (View != null && View.GetSpriteAnimators(parts))
            {
                for (var i = 0; i < parts.Count; i++)
                {
                    var animatorPart = parts[i];
                    SpriteAnimiations.SetSpriteAnimation(animatorPart, View);
                }

            }

            ListPool<AnimatorPart>.Free(ref parts);
        }
    }
}
