/*
 * Sizes and positions two range rectangles on a world-space canvas around a map entity. A map
 * position is scaled by the tile size, with y negated, and passed through a stored matrix to get a
 * world point. SetMatrix and SetTileSize must be called before RepositionCanvas or SetRange,
 * because both read the matrix and the tile size. The outer rectangle grows from the size it had
 * on first enable. The inner rectangle starts at zero and only adds that default size when its
 * range is nonzero.
 */
using jalnemex.strategy.scene.homesite;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    public class EntityRangeCanvasView : strange.extensions.mediation.impl.View
    {
        [SerializeField] private Canvas _entityRangeCanvas;
        [SerializeField] private RectTransform _outerRange;
        [SerializeField] private RectTransform _innerRange;
        
        private Matrix4x4 _matrix;
        private float _tileWidthWorld;
        private float _tileHeightWorld;
        private Vector3 _middlePosition;

        /// <summary>
        /// Base size of the outer rectangle, which SetRange adds its growth to.
        /// </summary>
        private Vector2 _outerDefaultSize;
        private bool _outerDefaultSizeCaptured;
        

        private void OnEnable()
        {
            // Captured only once, so a later re-enable does not take a size that SetRange has
            // already enlarged as the new base.
            if (!_outerDefaultSizeCaptured)
            {
                _outerDefaultSize = _outerRange.sizeDelta;
                _outerDefaultSizeCaptured = true;
            }
            HideCanvas();
        }

        private void OnDisable()
        {
        }

        internal void SetMatrix(Matrix4x4 matrix)
        {
            _matrix = matrix;
        }
        public void SetTileSize(float tileWidthWorld, float tileHeightWorld)
        {
            _tileWidthWorld = tileWidthWorld;
            _tileHeightWorld = tileHeightWorld;
        }

        internal void ShowCanvas()
        {
            _outerRange.gameObject.SetActive(true);
            _innerRange.gameObject.SetActive(true);
        }

        internal void HideCanvas()
        {
            _outerRange.gameObject.SetActive(false);
            _innerRange.gameObject.SetActive(false);
        }
        
        private Vector3 GetWorldCoordinates(Vector2 mapCoordinates)
        {
            // The implicit Vector2 to Vector3 conversion leaves z at 0 before the matrix is
            // applied.
            Vector3 positionCell = mapCoordinates;
            positionCell.x *= _tileWidthWorld;
            positionCell.y *= -_tileHeightWorld;
            positionCell = _matrix.MultiplyPoint(positionCell);
            return positionCell;
        }
        
        internal void RepositionCanvas(Vector2 coordinates, int size, bool isPlaceable)
        {
            // Moves from the footprint's corner to its centre: coordinates (4, 6) with size 3
            // become (5.5, 7.5).
            coordinates += new Vector2(size / 2.0f, size / 2.0f);

            _middlePosition = GetWorldCoordinates(coordinates);

            // Only x and y come from the mapped point, and z is forced to 0.
            _entityRangeCanvas.transform.position = new Vector3(_middlePosition.x, _middlePosition.y, 0);
        }

        internal void SetRange(float outerRange, float innerRange)
        {
            // Growth per range unit, scaled by the tile width and height so it follows the map
            // scale.
            float outerStep = 401.98f * _tileWidthWorld;
            float innerStep = 302.85f * _tileHeightWorld;
            
            float outerStepInner = 509.19f * _tileWidthWorld;
            float innerStepInner = 383.27f * _tileHeightWorld;
            
            // With outerRange 2 and a tile width of 1, the outer width grows by 2 × 401.98 =
            // 803.96 over its default.
            Vector2 outerDelta = new Vector2(outerRange * outerStep, outerRange * innerStep);
            Vector2 innerDelta = new Vector2(innerRange * outerStepInner, innerRange * innerStepInner);
            _outerRange.sizeDelta = _outerDefaultSize + outerDelta;
            _innerRange.sizeDelta = innerDelta;
            // An inner range of 0 leaves the inner rectangle at zero size. Any other value also
            // adds the outer default size.
            if (innerRange != 0)
            {
                _innerRange.sizeDelta += _outerDefaultSize;
            }
        }
    }
}
