/*
 * Shows four fading arrows and one or more placement carpets around the entity being moved on the
 * map. The mediator sets the services, chooses the carpet sprites and offsets, then calls
 * RepositionCanvas to place and color everything. In multi mode, each extra carpet sits at the
 * origin plus its stored offset, and the arrows surround the spread of all active carpets. Arrow
 * visibility is animated through an alpha value that RepositionCanvas also copies onto the carpet
 * colors.
 */
using System.Collections.Generic;
using DG.Tweening;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    public class EntityRepositionView : strange.extensions.mediation.impl.View
    {
        /// <summary>
        /// RepositionCanvas builds exactly four positions (top, left, right, bottom) and indexes
        /// them in step with this array.
        /// </summary>
        [SerializeField] private SpriteRenderer[] _arrows;
        [SerializeField] public SpriteRenderer MoveCarpet;
        [SerializeField] private float _arrowOffset = 0.5f;
        
        [Header("Colors")]
        [SerializeField] private Color _canPlaceColor;
        [SerializeField] private Color _cantPlaceColor;

        /// <summary>
        /// Footprint size of the current primary carpet, which the mediator compares to decide
        /// whether to swap the sprite.
        /// </summary>
        public int Size;
        
        public SortingOrderService _sortingOrderService;
        public MapService _mapService;
        
        private Color _tmpColor = new Color(1, 1, 1, 1);
        private float _maxAlpha = 1f;
        private float _alpha = 1f;
        private float _fadeInDuration = 0.7f, _fadeOutDuration = 0.3f;
        /// <summary>
        /// True when more than one carpet index is in use. It switches RepositionCanvas to
        /// bounds-based arrows and placement of the extra carpets.
        /// </summary>
        private bool multi;
        /// <summary>
        /// Parallel lists: entry i of the offsets belongs to carpet i, and index 0 is always
        /// MoveCarpet with a zero offset.
        /// </summary>
        private List<SpriteRenderer> _moveCarpets;
        private List<Vector2> _moveCarpetOffsets;

        /// <summary>
        /// The primary carpet, which all single-entity calls use.
        /// </summary>
        private SpriteRenderer _moveCarpet => _moveCarpets[0];

        private float _minAlpha = 0;

        /// <summary>
        /// Kept so a new fade can kill the one still running.
        /// </summary>
        private Sequence toggleStateSequence;
        protected override void Awake()
        {
            base.Awake();
            // Seeds index 0 with the serialized carpet so both lists start at the same length.
            _moveCarpets = new List<SpriteRenderer>();
            _moveCarpets.Add(MoveCarpet);
            _moveCarpetOffsets = new List<Vector2>();
            _moveCarpetOffsets.Add(new Vector2());
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            HideCanvas();
        }

        public void SetServices(SortingOrderService sortingOrderService, MapService mapService)
        {
            _sortingOrderService = sortingOrderService;
            _mapService = mapService;
        }

        internal void ShowMoveArrows()
        {
            ToggleActive(true);
        }

        internal void HideCanvas()
        {
            ToggleActive(false);
            // Extra carpets start at index 1. Index 0 is hidden separately below.
            for (int i = 1; i < _moveCarpets.Count; i++)
            {
                _moveCarpets[i].gameObject.SetActive(false);
            }
            multi = false;
            if (MoveCarpet != null && MoveCarpet.gameObject != null)
                MoveCarpet.gameObject.SetActive(false);
        }

        internal void HideCarpet()
        {
            for (int i = 1; i < _moveCarpets.Count; i++)
            {
                _moveCarpets[i].gameObject.SetActive(false);
            }
            multi = false;
            _moveCarpet.gameObject.SetActive(false);
        }

        internal void ShowCarpet()
        {
            _moveCarpet.gameObject.SetActive(true);
        }

        internal void RepositionCanvas(Vector2 coordinates, int size, bool isPlaceable, bool useOrderOffset=true)
        {
            Vector2 origin = coordinates;
            List<Vector3> positions;
            if (multi)
            {
                Vector2 maxBoundary, minBoundary, modifiedCoordinates;
                modifiedCoordinates = maxBoundary = minBoundary = origin;
                for (int i = 0; i < _moveCarpets.Count; i++)
                {
                    if (_moveCarpets[i].gameObject.activeSelf)
                    {
                        modifiedCoordinates = origin + _moveCarpetOffsets[i];
                        // A point becomes the maximum if it is larger on either axis, and it is
                        // kept whole, not merged per axis. Offsets (0,0), (2,0), (0,2) from origin
                        // (0,0) therefore end with maximum (0,2), because (2,0) is replaced.
                        if (modifiedCoordinates.x > maxBoundary.x || modifiedCoordinates.y > maxBoundary.y)
                        {
                            maxBoundary = modifiedCoordinates;
                        }

                        if (modifiedCoordinates.x < minBoundary.x || modifiedCoordinates.y < minBoundary.y)
                        {
                            minBoundary = modifiedCoordinates;
                        }
                    }
                }

                Vector2 middle = (maxBoundary - minBoundary) * 0.5f + minBoundary;
                // When the extremes share x, the group is vertical: top and bottom arrows take the
                // ends and the side arrows the middle. Otherwise the side arrows take the ends and
                // top and bottom take the middle.
                Vector2 topCoordinate = maxBoundary.x == minBoundary.x ? minBoundary : middle;
                Vector2 leftCoordinate = maxBoundary.x == minBoundary.x ? middle : minBoundary;
                Vector2 rightCoordinate = maxBoundary.x == minBoundary.x ? middle : maxBoundary;
                Vector2 bottomCoordinate = maxBoundary.x == minBoundary.x ? maxBoundary : middle;
                positions = new List<Vector3>
                {
                    _mapService.GetPosition(topCoordinate + new Vector2(size / 2.0f, -_arrowOffset)),
                    _mapService.GetPosition(leftCoordinate + new Vector2(-_arrowOffset, size / 2.0f)),
                    _mapService.GetPosition(rightCoordinate + new Vector2(size + _arrowOffset, size / 2.0f)),
                    _mapService.GetPosition(bottomCoordinate + new Vector2(size / 2.0f, size + _arrowOffset))
                };
            }
            else
            {
                positions = new List<Vector3>
                {
                    _mapService.GetPosition(origin + new Vector2(size / 2.0f, -_arrowOffset)),
                    _mapService.GetPosition(origin + new Vector2(-_arrowOffset, size / 2.0f)),
                    _mapService.GetPosition(origin + new Vector2(size + _arrowOffset, size / 2.0f)),
                    _mapService.GetPosition(origin + new Vector2(size / 2.0f, size + _arrowOffset))
                };
            }

            // Shifts from the corner to the point the map service treats as the footprint's centre
            // for this size.
            Vector2 coordinateOffset = _mapService.GetCoordinateOffset(size);
            coordinates += coordinateOffset;
            Vector3 middlePosition = _mapService.GetPosition(coordinates);
            int order = _sortingOrderService.GetOrder(coordinates);
            int arrowOrder = order + _mapService.GetMovementOrderOffset();
            // Alpha follows the current fade value, so a repositioned carpet matches the arrows
            // mid-fade.
            Color c = (isPlaceable ? _canPlaceColor : _cantPlaceColor);
            c.a = _alpha;
            int counter = 0;
            foreach (SpriteRenderer arrow in _arrows)
            {
                arrow.transform.position = positions[counter];
                arrow.color = c;
                // Arrows always take the movement order offset so they draw above the carpet's own
                // order.
                arrow.sortingOrder = arrowOrder;
                _sortingOrderService.UpdateSortingOrder(arrowOrder, 9999, arrow.transform);
                counter++;
            }

            // With useOrderOffset false, the carpet keeps its plain map order.
            if (useOrderOffset)
            {
                order += _mapService.GetMovementOrderOffset();
            }
            _moveCarpet.transform.position = new Vector3(middlePosition.x, middlePosition.y, 0f);
            _moveCarpet.color = c;
            _moveCarpet.sortingOrder = order;
            _sortingOrderService.UpdateSortingOrder(order, 100, _moveCarpet.transform);
            if (multi)
            {
                // Extra carpets get their own sorting order from their own position, so each sorts
                // against nearby map objects.
                for (int i = 1; i < _moveCarpets.Count; i++)
                {
                    if (_moveCarpets[i].gameObject.activeSelf)
                    {
                        coordinates = origin + _moveCarpetOffsets[i];
                        coordinates += coordinateOffset;
                        middlePosition = _mapService.GetPosition(coordinates);
                        order = _sortingOrderService.GetOrder(coordinates);
                        if (useOrderOffset)
                        {
                            order += _mapService.GetMovementOrderOffset();
                        }
                        _moveCarpets[i].transform.position = new Vector3(middlePosition.x, middlePosition.y, 0f);
                        _moveCarpets[i].color = c;
                        _moveCarpets[i].sortingOrder = order;
                        _sortingOrderService.UpdateSortingOrder(order, 100, _moveCarpets[i].transform);
                    }
                }
            }
        }

        internal void UpdateCarpetImageOffset(Vector3 offset, int index)
        {
            // Indices outside the current lists are ignored and no carpet is created here.
            if (index >= 0 && index < _moveCarpetOffsets.Count)
            {
                _moveCarpetOffsets[index] = offset;
            }
        }

        internal void ChangeCarpetImage(Sprite sprite, int size)
        {
            Size = size;
            _moveCarpet.sprite = sprite;
            // Returns to single-carpet mode, but extra carpets keep their active state until a
            // hide call.
            multi = false;
        }

        internal void ChangeCarpetImage(Sprite sprite, Vector2 offset, int size, int index)
        {
            if (index == 0)
                Size = size;
            // Fills the gap up to index with hidden carpets so list positions match list indices.
            // With a count of 1 and index 3, two fillers are added, then index 3 gets a new
            // carpet.
            while (index > _moveCarpets.Count)
            {
                SpriteRenderer filler = Object.Instantiate(MoveCarpet);
                filler.transform.SetParent(MoveCarpet.transform.parent, false);
                filler.gameObject.SetActive(false);
                _moveCarpets.Add(filler);
                _moveCarpetOffsets.Add(new Vector2());
            }
            if (index >= _moveCarpets.Count)
            {
                GameObject newCarpet = Object.Instantiate(MoveCarpet).gameObject;
                newCarpet.transform.SetParent(MoveCarpet.transform.parent, false);
                SpriteRenderer renderer = newCarpet.GetComponent<SpriteRenderer>();
                renderer.sprite = sprite;
                _moveCarpets.Add(renderer);
                _moveCarpetOffsets.Add(offset);
            }
            else
            {
                SpriteRenderer renderer = _moveCarpets[index];
                // Reused carpets, including fillers, are reactivated for the new selection.
                renderer.gameObject.SetActive(true);
                renderer.sprite = sprite;
                _moveCarpetOffsets[index] = offset;
            }
            // Set from the index of this call, so multi mode depends on the last index passed in,
            // not the highest one.
            multi = index > 0;
        }
        

        internal void ToggleActive(bool active)
        {
            // Stops a running fade so two tweens do not write the alpha at once.
            if (toggleStateSequence != null)
                toggleStateSequence.Kill();

            toggleStateSequence = DOTween.Sequence();
            if (active)
            {
                // The fade starts from the current alpha, so an interrupted fade carries on
                // smoothly.
                toggleStateSequence.Append(
                    DOVirtual.Float(_alpha, _maxAlpha, _fadeInDuration, UpdateAlpha));
            }
            else
            {
                toggleStateSequence.Append(
                    DOVirtual.Float(_alpha, _minAlpha, _fadeOutDuration, UpdateAlpha));
            }
        }

        /// <summary>
        /// Only the arrows are updated per tween step. The carpets pick up _alpha on the next
        /// RepositionCanvas.
        /// </summary>
        private void UpdateAlpha(float value)
        {
            _alpha = value;
            for (int i = 0; i < _arrows.Length; i++)
            if (_arrows[i] != null) 
            {
                _tmpColor = _arrows[i].color;
                _tmpColor.a = value;
                _arrows[i].color = _tmpColor;
            }
        }
    }
}
