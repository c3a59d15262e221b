using jalnemex.strategy.core;
using TMPro;
using UnityEngine;

namespace jalnemex.strategy.services
{
    /// <summary>
    /// Draw order on the isometric map: a tile further down the screen (larger x + y) draws over
    /// the tiles behind it. Parts of one entity add a layer offset to the base order of its tile
    /// (base 1000 with offset 150 gives 1150).
    /// </summary>
    public class SortingOrderService
    {
        /// <summary>
        /// Orders per tile step along x + y, so units between tiles still sort between them.
        /// </summary>
        private const int OrdersPerTile = 10;

        private static SortingOrderService _default;

        public static SortingOrderService Default
        {
            get { return _default ?? (_default = new SortingOrderService()); }
        }

        /// <summary>
        /// Base order for the tile coordinates, plus offset: (3,4) gives 70, (3.5,4) gives 75.
        /// </summary>
        public int GetOrder(Vector2 coordinates, int offset = 0)
        {
            return Mathf.FloorToInt((coordinates.x + coordinates.y) * OrdersPerTile) + offset;
        }

        public int GetOrder(Coordinate coordinates, int offset = 0)
        {
            return GetOrder(new Vector2(coordinates.X, coordinates.Y), offset);
        }

        public void UpdateSpriteRendererSortingOrder(int order, int offset, SpriteRenderer spriteRenderer)
        {
            spriteRenderer.sortingOrder = order + offset;
        }

        public void UpdateSortingOrder(int order, int offset, Renderer renderer)
        {
            renderer.sortingOrder = order + offset;
        }

        public void UpdateSortingOrder(int order, int offset, TextMeshPro text)
        {
            text.sortingOrder = order + offset;
        }

        /// <summary>
        /// Gives every renderer and canvas on the transform and below it the order plus offset.
        /// </summary>
        public void UpdateSortingOrder(int order, int offset, Transform transform)
        {
            var renderers = transform.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].sortingOrder = order + offset;
            }

            var canvases = transform.GetComponentsInChildren<Canvas>(true);
            for (int i = 0; i < canvases.Length; i++)
            {
                canvases[i].sortingOrder = order + offset;
            }
        }
    }
}
