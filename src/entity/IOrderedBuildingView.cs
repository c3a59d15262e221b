/*
 * Combines sorting-order and animator access for a building view. It adds the building, carpet,
 * sand and level sprite renderers, a level text field and a level setter.
 */
using TMPro;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public interface IOrderedBuildingView : ISortingOrderView, IOrderedAnimatorView
    {
        SpriteRenderer BuildingSpriteRenderer { get; }
        SpriteRenderer CarpetSpriteRenderer { get; }
        SpriteRenderer SandSpriteRenderer { get; }
        SpriteRenderer LevelSpriteRenderer { get; }

        TextMeshPro LevelTextField { get; }

        void SetLevel(int level);
    }
}
