/*
 * A projectile's animator renderers, plus the renderers that draw its shadows.
 */
using UnityEngine;

namespace jalnemex.strategy.entity
{
public interface IOrderedProjectileView : IOrderedAnimatorView
{
	SpriteRenderer[] ShadowSpriteRenderers { get;}
}
}
