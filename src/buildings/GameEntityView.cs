using System.Collections.Generic;
using core.spriteanimations;
using jalnemex.core.pools;
using jalnemex.core.ui;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.services;
using UnityEngine;

namespace jalnemex.strategy.buildings
{
    /// <summary>
    /// The view of a building or unit: its pooled root object, the sprite parts and effects that
    /// SpriteAnimiations.GetEntityView found under it, and the placement state the mediators keep
    /// between frames. Every animation, facing and sorting request is passed on to each part.
    /// </summary>
    public class GameEntityView : IHaveSpriteAnimators
    {
        public GameEntity GameEntity;
        public EntityType EntityType;
        public PooledUnityObject Root;
        public int Size;
        public int Level;
        public bool IsReady;

        public List<AnimatorPart> Parts = new List<AnimatorPart>();
        public List<AnimationEffect> Effects;

        /// <summary>
        /// Map position, in coordinates, and the one the view was last placed and sorted for.
        /// </summary>
        public Vector2 Position;
        public Vector2 LastRecalculatedPosition;

        /// <summary>
        /// True while the view is dragged; WasRepositioned keeps last frame's value.
        /// </summary>
        public bool IsRepositioned;
        public bool WasRepositioned;

        /// <summary>
        /// The AnimatorPartSettings mask of the parts shown, and the one the view was last placed
        /// for.
        /// </summary>
        public long ActivePattern;
        public long LastActivePattern;

        public Vector2 Forward { get; private set; }
        public Vector2 TargetForward { get; private set; }

        /// <summary>
        /// False when the level is unchanged.
        /// </summary>
        public bool SetLevel(int level)
        {
            if (Level == level)
                return false;

            Level = level;
            return true;
        }

        /// <summary>
        /// Shows the parts whose type is in the mask and hides the others.
        /// </summary>
        public void SetPattern(long pattern)
        {
            ActivePattern = pattern;
            for (var i = 0; i < Parts.Count; i++)
            {
                var part = Parts[i];
                part.SetActive((pattern & (long)part.Type) != 0);
            }
        }

        /// <summary>
        /// Shows or hides the root and every part.
        /// </summary>
        public void SetActive(bool value)
        {
            if (!Root.IsNullOrNotReady())
                Root.AsGameObject().TrySetActive(value);

            for (var i = 0; i < Parts.Count; i++)
                Parts[i].SetActive(value);
        }

        public void SetAnimationRequest(AnimationRequest request, bool force = false)
        {
            for (var i = 0; i < Parts.Count; i++)
                Parts[i].SetAnimationRequest(request, force);
        }

        public void SetForward(Vector2 forward)
        {
            Forward = forward;
            for (var i = 0; i < Parts.Count; i++)
                Parts[i].SetForward(forward);
        }

        /// <summary>
        /// Only stores the direction; BuildingMediator turns the view toward it frame by frame.
        /// </summary>
        public void SetTargetForward(Vector2 forward)
        {
            TargetForward = forward;
        }

        public void SetSortingOrder(SortingOrderService service, int order)
        {
            for (var i = 0; i < Parts.Count; i++)
                Parts[i].SetSortingOrder(service, order);
        }

        /// <summary>
        /// Adds every part to the buffer; false when the view has none.
        /// </summary>
        public bool GetSpriteAnimators(List<AnimatorPart> buffer)
        {
            buffer.AddRange(Parts);
            return Parts.Count > 0;
        }

        /// <summary>
        /// The first part of the type, or null.
        /// </summary>
        public AnimatorPart GetAnimationPartByType(AnimatorPartType type)
        {
            for (var i = 0; i < Parts.Count; i++)
            {
                if (Parts[i].Type == type)
                    return Parts[i];
            }

            return null;
        }

        /// <summary>
        /// Switches the named effect's object on or off; false when the view has no such effect.
        /// </summary>
        public bool SetEffectActive(string effect, bool state)
        {
            if (Effects == null)
                return false;

            for (var i = 0; i < Effects.Count; i++)
            {
                if (Effects[i].Name == effect)
                {
                    Effects[i].Transform.gameObject.TrySetActive(state);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Empties the parts' renderers before the root goes back to its pool.
        /// </summary>
        public void ClearSprites()
        {
            for (var i = 0; i < Parts.Count; i++)
            {
                if (Parts[i].Renderer != null)
                    Parts[i].Renderer.sprite = null;
            }
        }
    }
}
