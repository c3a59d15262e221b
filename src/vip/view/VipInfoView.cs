/*
 * A horizontal strip of placeholder cells that holds pooled VipInfoPanel instances only for cells
 * near the visible bounds. Initialize numbers the cells, jumps the content to the current level,
 * rebuilds the visible set and then listens for scrolling. The filled range is tracked as _cellMin
 * to _cellMax. Each scroll pass extends it one cell at a time through ShowNext and trims the
 * trailing edge through HideNext. Panels are taken from and returned to the resource provider, and
 * VisibleEvent or InvisibleEvent is raised so a subscriber can fill or release each panel.
 * AnimateToLevel tweens the content and runs the same show and hide pass on each update.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using jalnemex.core.pools;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.vip.view
{
    public class VipInfoView : strange.extensions.mediation.impl.View
    {
        #region Events
        /// <summary>
        /// Carries the panel and the cell's ID (index plus one), so a subscriber knows which entry
        /// to show. InvisibleEvent is raised just before the panel goes back to the pool.
        /// </summary>
        public event Action<VipInfoPanel, int> VisibleEvent;
        public event Action<VipInfoPanel> InvisibleEvent;
        public event Action AddPointsButtonClicked;
        #endregion

        [Header("Scroller")]
        [SerializeField]
        public ScrollRect ScrollRect;
        [SerializeField]
        private RectTransform _bounderiesTransform;
        private RectTransform _scrollRectTransform;
        [SerializeField]
        private ScrollerPooler[] _children;

        /// <summary>
        /// An extra horizontal margin for the visibility test. While it is 0, ScrollTo derives the
        /// margins from the width of the first cell instead.
        /// </summary>
        private float Threshold;
        /// <summary>
        /// The first and last filled cell indices. ScrollTo resets both to -1 before it scans.
        /// </summary>
        private int _cellMin;
        private int _cellMax;
        /// <summary>
        /// The normalized scroll position at the last show and hide pass. Deltas are measured from
        /// it, so small moves add up until they pass the limit.
        /// </summary>
        private float _prevScroll;
        /// <summary>
        /// A cell counts as visible when its position shifted left by _thresholdMin, or shifted
        /// right by _thresholdMax, lies inside the bounds rect. With Threshold 0 this tests the
        /// cell's position itself and that position moved one cell width to the left.
        /// </summary>
        private float _thresholdMin;
        private float _thresholdMax;
        

        /// <summary>
        /// Kept in the same left-to-right order as the filled cells, so a removal can take the
        /// panel from the matching end of the list.
        /// </summary>
        protected IList<PooledUnityObject> PooledUnityObjects;
        protected jalnemex.core.pools.IResourceProvider ResourceProvider;

        /// <summary>
        /// The tween started by AnimateToLevel. It is killed before a new one starts and when the
        /// view is disabled.
        /// </summary>
        private Sequence _sequence;

        protected override void Awake()
        {
            base.Awake();

            PooledUnityObjects = new List<PooledUnityObject>();

            _prevScroll = ScrollRect.horizontalNormalizedPosition;

            _scrollRectTransform = ScrollRect.transform as RectTransform;

        }

        /// <summary>
        /// The order matters. IDs must exist before ScrollToId looks one up, the content must be
        /// moved before ScrollTo reads the normalized position, and the listener is added last, so
        /// ScrollTo's own position change does not start a scroll pass.
        /// </summary>
        public void Initialize(jalnemex.core.pools.IResourceProvider resources, int currentLevel)
        {
            ResourceProvider = resources;

            // setting ids

            for (int i = 0; i < _children.Length; i++)
            {
                ScrollerPooler obj = _children[i];
                // IDs are the array index plus one, so ScrollToId(3) targets _children[2].
                obj.ID = i + 1;

            }

            ScrollToId(currentLevel);
            ScrollTo(ScrollRect.horizontalNormalizedPosition);
            ScrollRect.onValueChanged.AddListener(ListenerMethod);
        }

        /// <summary>
        /// Ignores changes of 0.005 or less. For example, going from 0.40 to 0.43 gives a delta of
        /// -0.03, so scrollingRight is true: cells after _cellMax are shown, then cells from
        /// _cellMin are hidden.
        /// </summary>
        public void ListenerMethod(Vector2 value)
        {
            float delta = _prevScroll - ScrollRect.horizontalNormalizedPosition;

            if ( Mathf.Abs( delta ) > 0.005f )
            {
                bool scrollingRight = delta < 0;

                while ( ShowNext( scrollingRight ) );
                while ( HideNext( scrollingRight ) );
                
                _prevScroll = ScrollRect.horizontalNormalizedPosition;
            }

        }

        protected override void OnEnable()
        {

        }

        /// <summary>
        /// Returns every held panel to the provider and detaches the scroll listener, so Initialize
        /// has to run again to reattach it. The cells' Active flags are left as they are until
        /// ScrollTo clears them.
        /// </summary>
        private void OnDisable()
        {
            for (int i = 0; i < PooledUnityObjects.Count; i++)
            {
                PooledUnityObject unityObj = PooledUnityObjects[i];
                ResourceProvider.Return(ref unityObj);
            }

            PooledUnityObjects.Clear();

            ScrollRect.onValueChanged.RemoveListener(ListenerMethod);
            if (_sequence != null)
            {
                _sequence.Kill();
            }
        }

        /// <summary>
        /// Returns true only when a cell was added, which ends the caller's loop at the array end
        /// or at the first cell outside the bounds. Cells added on the left are inserted at the
        /// front of the panel list to keep its order.
        /// </summary>
        bool ShowNext(bool isScrollingRight)
        {
            if (isScrollingRight)
            {
                int nextIndex = _cellMax + 1;

                if (nextIndex >= _children.Length)
                    return false;


                if (TryCreateChild(nextIndex))
                {
                    _cellMax = nextIndex;
                    return true;
                }
            }
            else
            {
                int nextIndex = _cellMin - 1;

                if (nextIndex < 0)
                    return false;

                if (TryCreateChild(nextIndex, true))
                {
                    _cellMin = nextIndex;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Trims the trailing edge: scrolling right raises _cellMin, scrolling left lowers
        /// _cellMax. It stops when the edge cell is inactive or still inside the bounds, and it can
        /// leave _cellMin above _cellMax when every cell has gone.
        /// </summary>
        bool HideNext(bool isScrollingRight)
        {
            if (isScrollingRight)
            {

                if (_cellMin >= _children.Length)
                    return false;

                if (TryRemoveChild(_cellMin))
                {
                    _cellMin++;
                    return true;
                }

            }
            else
            {
                if (_cellMax < 0)
                    return false;

                if (TryRemoveChild(_cellMax, true))
                {
                    _cellMax--;
                    return true;
                }
            }

            return false;
        }

        bool TryCreateChild(int index, bool addToFirst = false)
        {
            ScrollerPooler child = _children[index];

            // An active cell returns false, so the show loop stops there.
            if (child.Active)
                return false;

            Vector2 position = _scrollRectTransform.transform.InverseTransformPoint(child.transform.position);

            Vector2 _position = position;
            // Same extended bounds test as ScrollTo; see the threshold fields.
            position.x -= _thresholdMin;
            _position.x += _thresholdMax;

            if (_bounderiesTransform.rect.Contains(position) || _bounderiesTransform.rect.Contains(_position))
            {
                // A cell with exactly one child is counted as filled. The range grows over it
                // without fetching a panel, setting Active or raising VisibleEvent.
                if (child.rectTransform.childCount == 1)
                    return true;

                PooledUnityObject unityObj = ResourceProvider.Get("prefabs/vip/VipInfoPanel");

                if (addToFirst)
                {

                    // Growing to the left inserts at index 0, so the list stays in cell order.
                    PooledUnityObjects.Insert(0, unityObj);

                }
                else
                {
                    PooledUnityObjects.Add(unityObj);
                }

                VipInfoPanel vipInfoPanel = unityObj.GetComponent<VipInfoPanel>();
                // Links the panel's nested scroll to this ScrollRect. SetParent with false keeps
                // the panel's local layout values under the cell.
                vipInfoPanel.NestedScrollRect.SetParentScrollRect(ScrollRect);
                vipInfoPanel.transform.SetParent(child.rectTransform, false);

                child.Active = true;

                if (VisibleEvent != null)
                {
                    VisibleEvent(vipInfoPanel, child.ID);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Here addToFirst selects the right-hand end. The default removes list index 0, the
        /// leftmost panel. For example, with panels [p3, p4, p5] for cells 3 to 5, scrolling right
        /// removes p3 at index 0, and scrolling left removes p5 at index Count-1.
        /// </summary>
        bool TryRemoveChild(int index, bool addToFirst = false)
        {
            ScrollerPooler child = _children[index];

            if (!child.Active)
                return false;

            Vector2 position = _scrollRectTransform.transform.InverseTransformPoint(child.transform.position);

            Vector2 _position = position;
            position.x -= _thresholdMin;
            _position.x += _thresholdMax;

            // A cell still inside the extended bounds keeps its panel, and the false result ends
            // HideNext's loop.
            if (_bounderiesTransform.rect.Contains(position) || _bounderiesTransform.rect.Contains(_position))
            {
                return false;
            }

            // More than one child is only logged; the removal still goes ahead.
            if (child.rectTransform.childCount > 1)
            {
                Debug.LogError("error");
            }

            int unityObjectIndex = 0;
            if (addToFirst)
            {
                unityObjectIndex = PooledUnityObjects.Count - 1;
            }

            PooledUnityObject unityObj = PooledUnityObjects[unityObjectIndex];
            VipInfoPanel vipInfoPanel = unityObj.GetComponent<VipInfoPanel>();

            // Raised before the panel is returned, so the subscriber still sees it intact.
            if (InvisibleEvent != null)
            {
                InvisibleEvent(vipInfoPanel);
            }

            child.Active = false;
            
            ResourceProvider.Return(ref unityObj);

            PooledUnityObjects.RemoveAt(unityObjectIndex);

            return true;
        }

        public void HandleAddPoints()
        {
            if (AddPointsButtonClicked != null)
            {
                AddPointsButtonClicked();
            }
        }

        /// <summary>
        /// Rebuilds the visible set. It resets the range, sets the position, then scans every cell
        /// in index order, filling each one inside the extended bounds. The first hit becomes
        /// _cellMin and the last becomes _cellMax, and the panels are appended in that same order.
        /// </summary>
        public void ScrollTo(float positionX)
        {
            _cellMin = -1;
            _cellMax = -1;

            _prevScroll = positionX;
            ScrollRect.horizontalNormalizedPosition = _prevScroll;

            // because we get width of them before react rebuild their layering
            if (Threshold == 0)
            {
                _thresholdMin = 0;
                // Needs at least one cell. A negative _thresholdMax shifts the second test point
                // left by one cell width.
                _thresholdMax = -_children[0].rectTransform.rect.width;
            }
            else 
            {
                _thresholdMin = Threshold;
                _thresholdMax = Threshold;
            }
            
            Rect boundries = _scrollRectTransform.rect;

            Rect bounderies = _bounderiesTransform.rect;

            for (int i = 0; i < _children.Length; i++)
            {
                ScrollerPooler child = _children[i];
                child.Active = false;

                Vector2 position = _scrollRectTransform.transform.InverseTransformPoint(_children[i].transform.position);

                Vector2 _position = position;
                position.x -= _thresholdMin;
                _position.x += _thresholdMax;

                if (bounderies.Contains(position) || bounderies.Contains(_position))
                {
                    child.Active = true;

                    // show image
                    PooledUnityObject unityObj = ResourceProvider.Get("prefabs/vip/VipInfoPanel");

                    VipInfoPanel vipInfoPanel = unityObj.GetComponent<VipInfoPanel>();
                    vipInfoPanel.NestedScrollRect.SetParentScrollRect(ScrollRect);
                    vipInfoPanel.transform.SetParent(child.rectTransform, false);

                    PooledUnityObjects.Add(unityObj);

                    if (VisibleEvent != null)
                    {
                        VisibleEvent(vipInfoPanel, child.ID);
                    }

                    _cellMax = i;

                    // Only the first hit sets _cellMin, so the range spans from the leftmost to
                    // the rightmost visible cell.
                    if (_cellMin == -1)
                    {
                        _cellMin = i;
                    }
                }

            }

            // When nothing is inside the bounds, both ends point at the last cell, which gives
            // later scroll passes a starting index.
            if (_cellMax == -1)
            {
                _cellMin = _children.Length - 1;
                _cellMax = _children.Length - 1;
            }
        }

        /// <summary>
        /// Linear search by ID. It returns null when no cell has that ID.
        /// </summary>
        private GameObject GetPlaceholderFromId(int id)
        {
            for (int i = 0; i < _children.Length; i++)
            {
                ScrollerPooler obj = _children[i];

                if (obj.ID == id)
                {
                    return obj.gameObject;
                }
            }

            return null;
        }

        /// <summary>
        /// An unknown ID leaves the content where it is.
        /// </summary>
        public void ScrollToId(int id)
        {
            GameObject placeholder = GetPlaceholderFromId(id);

            if (placeholder)
            {
                float anchoredPosition = placeholder.GetComponent<RectTransform>().anchoredPosition.x;
                ScrollToX(anchoredPosition);
            }
        }

        public void ScrollToX(float x)
        {
            ScrollRect.content.anchoredPosition = GetScrollPosition(x);
        }

        /// <summary>
        /// Places the target x at half the ScrollRect's own width and keeps the current y. For
        /// example, with a width of 1200 and x = 1800, the content goes to 600 - 1800 = -1200.
        /// </summary>
        public Vector2 GetScrollPosition(float x)
        {
            float contentWidth = ScrollRect.GetComponent<RectTransform>().rect.width;
            float anchoredX = contentWidth / 2 - x;
            float anchoredY = ScrollRect.content.anchoredPosition.y;
            return new Vector2(anchoredX, anchoredY);
        }

        /// <summary>
        /// Any earlier tween is killed first, even when the level is not found. The content x is
        /// tweened over 3 seconds.
        /// </summary>
        public void AnimateToLevel(int level)
        {
            if (_sequence != null)
            {
                _sequence.Kill();
            }

            GameObject placeholder = GetPlaceholderFromId(level);

            if (placeholder)
            {
                Vector2 x = GetScrollPosition(placeholder.GetComponent<RectTransform>().anchoredPosition.x);

                _sequence = DOTween.Sequence();
                _sequence.Append(DOVirtual.Float(ScrollRect.content.anchoredPosition.x, x.x, 3, onVirtualUpdate));
            }
        }

        /// <summary>
        /// Applies each tweened x, then runs the same show and hide pass as ListenerMethod, but
        /// only once the change exceeds 0.02.
        /// </summary>
        public void onVirtualUpdate(float value)
        {
            ScrollRect.content.anchoredPosition = new Vector2(value, ScrollRect.content.anchoredPosition.y);

            float compD = _prevScroll - ScrollRect.horizontalNormalizedPosition;

            if (Mathf.Abs(compD) > 0.02f)
            {
                bool scrollingRight = compD < 0;

                while (ShowNext(scrollingRight)) ;
                while (HideNext(scrollingRight)) ;

                _prevScroll = ScrollRect.horizontalNormalizedPosition;
            }
        }
    }
}
