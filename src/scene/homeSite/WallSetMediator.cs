/*
 * Requests a wall recalculation whenever entities are repositioned, moved in view, deselected or
 * have their view updated. Each signal exists in a single-entity form and a list form. Each pair
 * is handled by same-named overloads, so one AddListener call binds the overload matching that
 * signal's parameters. Every handler ignores its arguments and only sets the inherited
 * RecalculateNextFrame flag, so several signals in the same frame leave just one pending request.
 */
using jalnemex.strategy.entity;
using UnityEngine;
using System.Collections.Generic;
using jalnemex.strategy.core;

namespace jalnemex.strategy.scene.homesite
{
    public class WallSetMediator : BaseWallMediator
    {
        [Inject] public EntityRepositionAppliedSignal EntityRepositionAppliedSignal { get; set; }
        [Inject] public EntitiesRepositionAppliedSignal EntitiesRepositionAppliedSignal { get; set; }
        [Inject] public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }
        [Inject] public EntityViewsRepositionedSignal EntityViewsRepositionedSignal { get; set; }
        [Inject] public GameEntityViewUpdated GameEntityViewUpdated { get; set; }
        [Inject] public EntitiesRotatedSignal EntitiesRotatedSignal { get; set; }
        [Inject] public EntityDeselectedSignal EntityDeselectedSignal { get; set; }
        [Inject] public EntitiesDeselectedSignal EntitiesDeselectedSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            EntityRepositionAppliedSignal.AddListener(OnRepositioned);
            EntitiesRepositionAppliedSignal.AddListener(OnRepositioned);
            // Both the view-level reposition signals and the applied-reposition signals above lead
            // to the same recalculation request.
            EntityViewRepositionedSignal.AddListener(Callback);
            EntityViewsRepositionedSignal.AddListener(Callback);
            EntityDeselectedSignal.AddListener(OnDeselected);
            EntitiesDeselectedSignal.AddListener(OnDeselected);
            GameEntityViewUpdated.AddListener(OnViewUpdated);
        }

        private void OnDeselected(List<int> ints)
        {
            RecalculateNextFrame = true;
        }

        private void OnDeselected(int i)
        {
            RecalculateNextFrame = true;
        }

        private void Callback(List<int> ints, List<Vector2> vector2s, bool arg3)
        {
            RecalculateNextFrame = true;
        }

        private void Callback(int i, Vector2 vector2, bool arg3)
        {
            RecalculateNextFrame = true;
        }

        private void OnRepositioned(int i, Vector2 vector2)
        {
            RecalculateNextFrame = true;
        }

        private void OnRepositioned(List<int> ints, List<Vector2> vector2s)
        {
            RecalculateNextFrame = true;
        }

        private void OnViewUpdated( GameEntity gameEntity )
        {
            RecalculateNextFrame = true;
        }

        /// <summary>
        /// Removes each listener added in OnRegister, one per signal.
        /// </summary>
        public override void OnRemove()
        {
            EntityRepositionAppliedSignal.RemoveListener(OnRepositioned);
            EntitiesRepositionAppliedSignal.RemoveListener(OnRepositioned);
            EntityViewRepositionedSignal.RemoveListener(Callback);
            EntityViewsRepositionedSignal.RemoveListener(Callback);
            EntityDeselectedSignal.RemoveListener(OnDeselected);
            EntitiesDeselectedSignal.RemoveListener(OnDeselected);
            GameEntityViewUpdated.RemoveListener( OnViewUpdated );
        }
    }
}
