/*
 * A wall view's sorting-order contract, plus the sprite renderers for its poles and its left and
 * right sides.
 */
namespace jalnemex.strategy.entity
{
public interface IOrderedWallView : ISortingOrderView
{
   UnityEngine.SpriteRenderer[] PoleSpriteRenderers { get; }
   UnityEngine.SpriteRenderer[] LeftSideSpriteRenderers { get; }
   UnityEngine.SpriteRenderer[] RightSideSpriteRenderers { get; }
}
}
