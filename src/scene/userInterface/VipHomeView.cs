/*
 * Shows the VIP screen: labels for level, points, streak and remaining time, a top progress panel,
 * and buttons whose clicks are re-raised as plain events. The horizontal list of placeholder cells
 * is virtualised. Only cells whose position falls inside the boundary rect get a pooled
 * VipLevelPanel, announced through VisibleEvent, and cells that leave lose their panel, announced
 * through InvisibleEvent. ScrollTo builds the initial window [_cellMin, _cellMax], and
 * ListenerMethod then grows and shrinks it as the scroll position moves. Initialize must run
 * first, because the resource provider fetches and returns panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using jalnemex.core.pools;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class VipHomeView : View
    {
        [SerializeField]
        private Button backgroundButton;
        [SerializeField]
        private Button closeButton;
        [SerializeField]
        private Button addPointsButton;
        [SerializeField]
        private Button activateButton;
        [SerializeField]
        private TextMeshProUGUI activateButtonText;
        [SerializeField]
        private Button getMoreButton;
        [SerializeField]
        private TextMeshProUGUI timeLeft;
        [SerializeField]
        private TextMeshProUGUI level;
        [SerializeField]
        private TextMeshProUGUI totalPoints;
        [SerializeField]
        private TextMeshProUGUI dayPoints;
        [SerializeField]
        private TextMeshProUGUI streak;
        [SerializeField]
        private VipPointsTopPanel vipPointsTopPanel;
        
        [Header("Colors")]
        [SerializeField]
        private Color vipActive;
        [SerializeField]
        private Color vipInactive;


        [Header("Scroller")]
        [SerializeField]
        public ScrollRect ScrollRect;
        /// <summary>
        /// Cached in Awake; cell positions are converted into this transform's local space before
        /// the bounds test.
        /// </summary>
        private RectTransform _scrollRectTransform;
        [SerializeField]
        private RectTransform _bounderiesTransform;
        /// <summary>
        /// Placeholder cells in scroll order. Array indexes are what _cellMin and _cellMax refer
        /// to, while each cell's ID is what VisibleEvent and ScrollToId use.
        /// </summary>
        [SerializeField]
        private ScrollerPooler[] _children;
        /// <summary>
        /// Zero selects the default margins in ScrollTo; any other value is used for both margins.
        /// </summary>
        private float Threshold = 0.0f;
        
        /// <summary>
        /// Inclusive index range of the cells that hold a panel. Both are -1 during ScrollTo until
        /// the first visible cell is found.
        /// </summary>
        private int _cellMin;
        private int _cellMax;
        /// <summary>
        /// Normalized horizontal position at the last window update, used to measure how far the
        /// list has moved since then.
        /// </summary>
        private float _prevScroll;

        /// <summary>
        /// Offsets applied to a cell's y before the bounds test; ScrollTo sets them.
        /// </summary>
        private float _thresholdMin;
        private float _thresholdMax;
            
        public event Action<VipInfoIconPanel, int> VisibleEvent;
        public event Action<VipInfoIconPanel> InvisibleEvent;
        public event Action CloseButtonClicked;
        public event Action AddButtonClicked;
        public event Action ActivateButtonClicked;
        public event Action GetMoreButtonClicked;

        /// <summary>
        /// Panels currently parented under cells, kept in the same left-to-right order as the
        /// window, so index 0 belongs to _cellMin and the last entry to _cellMax.
        /// </summary>
        protected IList<PooledUnityObject> PooledUnityObjects;
        protected IResourceProvider ResourceProvider;

        protected override void Awake() 
        {
            base.Awake();

            PooledUnityObjects = new List<PooledUnityObject>();

            _prevScroll = ScrollRect.horizontalNormalizedPosition;
            _scrollRectTransform = ScrollRect.transform as RectTransform;
        }

        /// <summary>
        /// Stores the provider used to fetch and return panels; it must be set before ScrollTo or
        /// any scrolling.
        /// </summary>
        public void Initialize(IResourceProvider resources, int currentLevel)
        {
            ResourceProvider = resources;
        }
        
        

        /// <summary>
        /// Ignores its argument and reads the ScrollRect's normalized position instead. A movement
        /// of 0.005 or less leaves _prevScroll unchanged, so small steps add up until they pass
        /// that limit. For example, a previous value of 0.30 and a current value of 0.32 give
        /// sinceLast -0.02, so isScrollingRight is true.
        /// </summary>
        public void ListenerMethod(Vector2 value)
        {
            float sinceLast = _prevScroll - ScrollRect.horizontalNormalizedPosition;
            if (Mathf.Abs(sinceLast) > 0.005f)
            {
                bool isScrollingRight = sinceLast < 0;

                // First extends the window at the leading edge until a cell is outside the bounds
                // or the list ends, then trims the cells that left at the trailing edge.
                while (ShowNext(isScrollingRight)) {}
                while (HideNext(isScrollingRight)) {}

                _prevScroll = ScrollRect.horizontalNormalizedPosition;
            }
        }
        
        
        protected override void OnEnable()
        {
            base.OnEnable();
            
            backgroundButton.onClick.AddListener(HandleCloseButtonClicked);
            closeButton.onClick.AddListener(HandleCloseButtonClicked);
            addPointsButton.onClick.AddListener(HandleAddButtonClicked);
            activateButton.onClick.AddListener(HandleActivateButtonClicked);
            getMoreButton.onClick.AddListener(HandleGetMoreButtonClicked);
        }

        
        protected override void OnDisable()
        {
            base.OnDisable();

            backgroundButton.onClick.RemoveListener(HandleCloseButtonClicked);
            closeButton.onClick.RemoveListener(HandleCloseButtonClicked);
            addPointsButton.onClick.RemoveListener(HandleAddButtonClicked);
            activateButton.onClick.RemoveListener(HandleActivateButtonClicked);
            getMoreButton.onClick.RemoveListener(HandleGetMoreButtonClicked);
            
            ScrollRect.onValueChanged.RemoveListener(ListenerMethod);
            
            // Every panel still on loan goes back to the pool and the list is emptied, so a later
            // ScrollTo starts with none.
            for (int i = 0; i < PooledUnityObjects.Count; i++)
            {
                var item = PooledUnityObjects[i];
                ResourceProvider.Return(ref item);
            }
            
            PooledUnityObjects.Clear();
        }

        /// <summary>
        /// Tries to grow the window by one cell: right means the cell after _cellMax, left the one
        /// before _cellMin. It returns false at either end of _children or when the cell stays
        /// outside the bounds, which ends the caller's loop.
        /// </summary>
        private bool ShowNext(bool isScrollingRight)
        {
            // Determine the index to show, if it's in bounds
            if (isScrollingRight)
            {
                var i = _cellMax + 1;
                if (i >= _children.Length) return false;

                if (TryCreateChild(i))
                {
                    _cellMax = i;
                    return true;
                }
            }
            else
            {
                var i = _cellMin - 1;
                if (i < 0) return false;

                if (TryCreateChild(i, true))
                {
                    _cellMin = i;
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Tries to shrink the window from the trailing edge: scrolling right drops _cellMin,
        /// scrolling left drops _cellMax. It returns false when the index is past the array or the
        /// cell is still within bounds.
        /// </summary>
        private bool HideNext(bool isScrollingRight)
        {
            // Get the cell at the beginning or end of the list, depending on the scroll direction
            if (isScrollingRight)
            {
                if(_cellMin >= _children.Length) return false;

                if (TryRemoveChild(_cellMin))
                {
                    _cellMin++;
                    return true;
                }
            }
            else
            {
                if (_cellMax < 0) return false;
                if (TryRemoveChild(_cellMax, true))
                {
                    _cellMax--;
                    return true;
                }
            }
            
            return false;
        }
        
        /// <summary>
        /// Gives the cell at index a panel if it lies within the bounds; an already active cell
        /// returns false. Two points are tested, the cell position moved by -_thresholdMin and by
        /// +_thresholdMax on y, and either one inside the boundary rect is enough. addToFirst
        /// inserts at the front so the pooled list stays in window order.
        /// </summary>
        private bool TryCreateChild(int index, bool addToFirst = false)
        {
            var child = _children[index];
            
            if(child.Active) return false;
            Vector2 pos = _scrollRectTransform.transform.InverseTransformPoint(child.transform.position);
            
            var p2 = pos;
            pos.y -= _thresholdMin;
            p2.y += _thresholdMax;
            
            if (_bounderiesTransform.rect.Contains(pos) || _bounderiesTransform.rect.Contains(p2))
            {
                // A cell that already has exactly one child counts as shown without fetching
                // another panel, and its Active flag is left as it was.
                if (child.rectTransform.childCount == 1)
                {
                    return true;
                }

                var item = ResourceProvider.Get("prefabs/vip/VipLevelPanel");
                if (addToFirst)
                {
                    PooledUnityObjects.Insert(0, item);
                }
                else
                {
                    PooledUnityObjects.Add(item) ;
                }
                
                var vipInfoIconPanel = item.GetComponent<VipInfoIconPanel>();
                item.transform.SetParent(child.rectTransform, false);
                child.Active = true;

                VisibleEvent?.Invoke(vipInfoIconPanel, child.ID);

                return true;
            }
          
            return false;
        }
        
        /// <summary>
        /// Mirrors TryCreateChild: an inactive cell, or one whose test points are still inside the
        /// bounds, is left alone. Otherwise the panel at the matching end of the pooled list (front
        /// for _cellMin, back when addToFirst is true for _cellMax) is announced through
        /// InvisibleEvent, returned to the pool and removed from the list.
        /// </summary>
        private bool TryRemoveChild(int index, bool addToFirst = false)
        {
            var child = _children[index];

            if(child.Active == false) return false;
            
            Vector2 pos = _scrollRectTransform.transform.InverseTransformPoint(child.transform.position);
            
            var p2 = pos;
            pos.y -= _thresholdMin;
            p2.y += _thresholdMax;
            
            if (_bounderiesTransform.rect.Contains(pos) || _bounderiesTransform.rect.Contains(p2)) {  }
            else
            {
                if (child.rectTransform.childCount > 1)
                {
                    UnityEngine.Debug.LogError("error");
                }

                int ind = 0;
                if (addToFirst)
                {
                    ind = PooledUnityObjects.Count - 1;
                }

                PooledUnityObject pooled = PooledUnityObjects[ind];
                var vipInfoIconPanel = pooled.GetComponent<VipInfoIconPanel>();

                InvisibleEvent?.Invoke(vipInfoIconPanel);
                child.Active = false;
                    
                ResourceProvider.Return(ref pooled);
                PooledUnityObjects.RemoveAt(ind);
                return true;
            }
            return false;
        }
        
        private void HandleCloseButtonClicked()
        {
            CloseButtonClicked?.Invoke();
        }

        private void HandleAddButtonClicked()
        {
            AddButtonClicked?.Invoke();
        }
        
        private void HandleActivateButtonClicked()
        {
            ActivateButtonClicked?.Invoke();
        }
        
        private void HandleGetMoreButtonClicked()
        {
            GetMoreButtonClicked?.Invoke();
        }

        public void SetLevel(int currentLevel)
        {
            level.text = currentLevel.ToString();
        }

        public void SetDayPoints(int points)
        {
            dayPoints.text = points.ToSpaceString();
        }

        public void SetTotalPoints(int points)
        {
            totalPoints.text = points.ToSpaceString();
        }

        /// <summary>
        /// When active is true this selects vipActive and the label "VIP ON"; otherwise it selects
        /// vipInactive and "Activate VIP".
        /// </summary>
        public void SetTimeLeft(string time, bool active)
        {
            timeLeft.text = time;
            timeLeft.color = active ? vipActive : vipInactive;
            activateButtonText.text = active ? "VIP ON" : "Activate VIP";
        }

        public void SetStreak(string streakText)
        {
            streak.text = streakText;
        }


        public void UpdateTopPanel(string description, string current, string next, string currLevel, string nextLevel,
            string currPoints, float fillAmount)
        {
            vipPointsTopPanel.SetDescription(description);
            vipPointsTopPanel.SetProgressBar(current, next, currLevel, nextLevel, currPoints, fillAmount);
        }

        /// <summary>
        /// Rebuilds the window from scratch at the given normalized position. Every cell is first
        /// marked inactive, then each cell inside the bounds gets a panel in index order, so the
        /// pooled list stays left to right. The first hit sets _cellMin and the last hit sets
        /// _cellMax.
        /// </summary>
        public void ScrollTo(float positionX)
        {
            _cellMin = -1;
            _cellMax = -1;
            _prevScroll = positionX;
            ScrollRect.horizontalNormalizedPosition = _prevScroll;

            // With Threshold at zero, _thresholdMin is 0 and _thresholdMax is minus the first
            // cell's width, so the second test point sits one cell width lower. For example, a
            // 200-wide cell at y 50 is tested at y 50 and at y -150.
            if (Threshold == 0.0f)
            {
                _thresholdMin = 0.0f;
                _thresholdMax = -_children[0].rectTransform.rect.width;
            }
            else
            {
                _thresholdMin = Threshold;
                _thresholdMax = Threshold;
            }
            
            Rect rect = _scrollRectTransform.rect;

            for (int i = 0; i < _children.Length; i++)
            {
                // Get the local position of the child in the scroll rect
                // THIS WILL NOT WORK IF YOU'RE USING A GRID LAYOUT GROUP!!
                // We'll need to update our local positions from anchored to real
                // positions in the case of a grid layout
                ScrollerPooler cell = _children[i];
                cell.Active = false;

                Vector2 pos = _scrollRectTransform.transform.InverseTransformPoint(_children[i].transform.position);
                Vector2 p2 = pos;
                pos.y -= _thresholdMin;
                p2.y += _thresholdMax;

                // Check to make sure the transform is within the mask bounds
                if (_bounderiesTransform.rect.Contains(pos) || _bounderiesTransform.rect.Contains(p2))
                {
                    cell.Active = true;

                    var item = ResourceProvider.Get("prefabs/vip/VipLevelPanel");
                    var vipInfoIconPanel = item.GetComponent<VipInfoIconPanel>();
                    item.transform.SetParent(cell.rectTransform, false);
                    PooledUnityObjects.Add(item);

                    VisibleEvent?.Invoke(vipInfoIconPanel, cell.ID);

                    _cellMax = i;
                    if (_cellMin == -1) _cellMin = i;
                }
            }

            // When no cell is in bounds, the window collapses onto the last index. Later ShowNext
            // calls to the right then stop at once, and calls to the left start from the
            // second-to-last cell.
            if (_cellMax == -1)
            {
                _cellMin = _children.Length - 1;
                _cellMax = _children.Length - 1;
            }
        }

        /// <summary>
        /// Returns the first cell whose ID matches, or null if none does.
        /// </summary>
        private GameObject GetPlaceholderFromId(int id)
        {
            for (int i = 0; i < _children.Length; i++)
            {
                ScrollerPooler item = _children[i];
                if (item.ID == id)
                {
                    return item.gameObject;
                }
            }

            return null;
        }

        public void ScrollToId(int id)
        {
            GameObject levelGO = GetPlaceholderFromId(id);
            
            // An unknown ID leaves the scroll position untouched.
            if(levelGO)
                ScrollToX( levelGO.GetComponent<RectTransform>().anchoredPosition.x );
        }

        /// <summary>
        /// Moves the content so that x ends up half a viewport width from the content's anchor
        /// point, keeping y. For example, width 800 and x 1000 give contentX = 400 - 1000 = -600.
        /// </summary>
        public void ScrollToX(float x)
        {
            var width = ScrollRect.GetComponent<RectTransform>().rect.width;
            var contentX = (width / 2) - x;
            var y = ScrollRect.content.anchoredPosition.y;

            ScrollRect.content.anchoredPosition = new Vector2(contentX, y);
        }

    }
}
