/*
 * Key that locates a sprite animation by entity type, animation type name and level.
 */
using jalnemex.strategy.entity;
using UnityEngine;

namespace core.spriteanimations
{
public struct AnimationAddress
{
	public EntityType EntityType;
	public string AnimationType;
	public int Level;
}
}
