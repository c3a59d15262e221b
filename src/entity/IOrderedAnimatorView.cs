/*
 * Gives access to the sprite renderers that make up an animated view.
 */
using UnityEngine;

namespace jalnemex.strategy.entity
{
public interface IOrderedAnimatorView
{
   SpriteRenderer[] AnimatorSpriteRenderers { get; }
}
}
