/*
 * Virtualizes a vertical ScrollRect. The content holds fixed placeholder cells, and only
 * placeholders near the viewport receive an instance of Prefab, taken from a free pool or newly
 * instantiated, which listeners fill or clear through the two events. _cellMin and _cellMax bound
 * the filled indices. Load builds the first set through ScrollTo and starts listening; after that,
 * each scroll step grows the range in the scroll direction and trims the opposite end.
 * Placeholders are collected in OnEnable, so Load must follow it.
 */
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using jalnemex.core;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{


    public class ScrollerContent : MonoBehaviour
    {

        #region Serialized Fields

        [SerializeField] public ScrollRect ScrollRect;
        [SerializeField] public RectTransform PoolHolder;
        [SerializeField] private GameObject Prefab;
        /// <summary>
        /// Extra margin above and below a placeholder's pivot when it is tested against the
        /// viewport; 0 switches to testing the pivot and one cell height below it.
        /// </summary>
        [SerializeField] private float Threshold = 250f;

        #endregion

        #region Private Members

        /// <summary>
        /// Free instances, parented to PoolHolder and reused last-in first-out; _poolActive holds
        /// those under placeholders.
        /// </summary>
        private readonly List<GameObject> _pool = new List<GameObject>();
        private readonly List<GameObject> _poolActive = new List<GameObject>();
        private RectTransform _scrollRectTransform;
        private ScrollerPooler[] _children;
        /// <summary>
        /// Lowest and highest filled placeholder index; ScrollTo sets them, and ShowNext and
        /// HideNext move them one step at a time.
        /// </summary>
        private int _cellMin;
        private int _cellMax;
        private float _prevScroll;
        private float _thresholdMin;
        private float _thresholdMax;

        #endregion

        #region Public Members

        internal event System.Action<GameObject, int> PoolerVisibleEvent;
        internal event System.Action<GameObject> PoolerInvisibleEvent;

        #endregion

        private void OnEnable()
        {
            _prevScroll = ScrollRect.verticalNormalizedPosition;
            _scrollRectTransform = ScrollRect.transform as RectTransform;
            // Without includeInactive, only placeholders active at this moment are collected, in
            // hierarchy order; that order is the index used by every range step.
            _children = transform.GetComponentsInChildren<ScrollerPooler>();
        }

        private void OnDisable()
        {
            // Listeners are told about every filled instance, but the instances stay parented to
            // their placeholders until ScrollTo runs again.
            if (PoolerInvisibleEvent != null)
            {
                for (int poolChild = 0; poolChild < _poolActive.Count; poolChild++)
                {
                    PoolerInvisibleEvent(_poolActive[poolChild]);
                }
            }
        }

        public void Load()
        {
            // Rebuilds at the current position first, so the listener only sees later changes.
            ScrollTo(ScrollRect.verticalNormalizedPosition);
            ScrollRect.onValueChanged.AddListener(ListenerMethod);
        }

        private GameObject InstantiateChild()
        {
            GameObject go;

            if (_pool.Count > 0)
            {
                go = _pool[_pool.Count - 1];
                _pool.RemoveAt(_pool.Count - 1);
            }
            else
            {
                go = GameObject.Instantiate(Prefab) as GameObject;
            }

            _poolActive.Add(go);

            return go;
        }



        private bool TryCreateChild(int index)
        {
            ScrollerPooler child = _children[index];

            if (child.Active)
                return false;

            // The placeholder pivot is converted into the ScrollRect's local space and widened by
            // the thresholds; one endpoint inside the viewport rect is enough to count as visible.
            Vector2 min = _scrollRectTransform.transform.InverseTransformPoint(child.transform.position);
            Vector2 max = min;
            min.y -= _thresholdMin;
            max.y += _thresholdMax;

            if (_scrollRectTransform.rect.Contains(min) || _scrollRectTransform.rect.Contains(max))
            {
                // A placeholder that already holds exactly one child counts as shown: returning
                // true lets the range grow, but no instance is taken and Active stays false.
                if (child.rectTransform.childCount == 1)
                    return true;

                GameObject child2 = InstantiateChild();
                child2.transform.SetParent(child.rectTransform, false);
                child.Active = true;

                if (PoolerVisibleEvent != null)
                {
                    PoolerVisibleEvent(child2, child.ID);
                }

                return true;
            }

            return false;
        }

        private bool TryRemoveChild(int index)
        {
            ScrollerPooler child = _children[index];
            if (!child.Active)
                return false;

            Vector2 min = _scrollRectTransform.transform.InverseTransformPoint(child.transform.position);
            Vector2 max = min;
            min.y -= _thresholdMin;
            max.y += _thresholdMax;

            // Still in range: returning false stops HideNext from trimming further.
            if (_scrollRectTransform.rect.Contains(min) || _scrollRectTransform.rect.Contains(max))
            {
            }
            else
            {
                if (child.rectTransform.childCount > 1)
                {
                    Debug.LogError("error");
                }

                // Child 0 is taken as the instance; an extra child only logs an error.
                GameObject child2 = child.rectTransform.GetChild(0).gameObject;

                child.Active = false;
                _pool.Add(child2);
                _poolActive.Remove(child2);
                // Reparenting happens before the invisible event, so listeners see the instance
                // already under PoolHolder.
                child2.transform.SetParent(PoolHolder, false);

                if (PoolerInvisibleEvent != null)
                {
                    PoolerInvisibleEvent(child2);
                }

                return true;
            }

            return false;
        }

        private bool ShowNext(bool isScrollingUp)
        {
            // Scrolling up here means the normalized position fell, so the view moved toward the
            // bottom of the content and the range grows past _cellMax; otherwise it grows below
            // _cellMin.
            if (isScrollingUp)
            {
                int next = _cellMax + 1;

                if (next >= _children.Length)
                    return false;

                if (TryCreateChild(next))
                {
                    _cellMax = next;
                    return true;
                }
            }
            else
            {
                int next = _cellMin - 1;

                if (next < 0)
                    return false;

                if (TryCreateChild(next))
                {
                    _cellMin = next;
                    return true;
                }
            }

            return false;
        }

        private bool HideNext(bool isScrollingUp)
        {
            if (isScrollingUp)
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

                if (TryRemoveChild(_cellMax))
                {
                    _cellMax--;
                    return true;
                }
            }

            return false;
        }

        public void ListenerMethod(Vector2 value)
        {
            // Example: previous 0.50, now 0.48 gives a delta of 0.02, which passes the 0.005 dead
            // zone with isScrollingUp true; a 0.003 move changes nothing, and _prevScroll stays
            // put so small moves add up.
            float delta = _prevScroll - ScrollRect.verticalNormalizedPosition;

            if (Mathf.Abs(delta) > 0.005)
            {
                bool isScrollingUp = delta > 0;

                while (ShowNext(isScrollingUp)) ;
                while (HideNext(isScrollingUp)) ;

                _prevScroll = ScrollRect.verticalNormalizedPosition;
            }
        }

        public List<GameObject> GetActive()
        {
            // Returns the live list, not a copy, so it changes as cells fill and empty.
            return _poolActive;
        }
        
        /// <summary>
        /// Resets the whole visible set. Every active instance is returned to the pool and
        /// reparented to PoolHolder, but raises no invisible event, then all placeholders are
        /// tested again from scratch.
        /// </summary>
        public void ScrollTo(float positionY)
        {
            _cellMin = -1;
            _cellMax = -1;
            _prevScroll = positionY;
            ScrollRect.verticalNormalizedPosition = _prevScroll;

            // Walks backwards because each item is removed from _poolActive inside the loop; the
            // placeholder is found as the item's parent.
            for (int poolChild = _poolActive.Count - 1; poolChild >= 0; poolChild--)
            {
                GameObject item = _poolActive[poolChild];
                ScrollerPooler scroller = item.transform.parent.GetComponent<ScrollerPooler>();
                scroller.Active = false;
                _pool.Add(item);
                _poolActive.Remove(item);
                item.transform.SetParent(PoolHolder, false);
            }

            if (Threshold == 0)
            {
                _thresholdMin = 0;
                // Uses the first placeholder's height, so at least one placeholder is required.
                _thresholdMax = -_children[0].rectTransform.rect.height;
            }
            else
            {
                _thresholdMin = Threshold;
                _thresholdMax = Threshold;
            }

            Rect bounds = _scrollRectTransform.rect;

            for (int i = 0; i < _children.Length; i++)
            {
                ScrollerPooler child = _children[i];
                child.Active = false;
                Vector2 min = _scrollRectTransform.transform.InverseTransformPoint(_children[i].transform.position);
                Vector2 max = min;
                min.y -= _thresholdMin;
                max.y += _thresholdMax;

                if (bounds.Contains(min) || bounds.Contains(max))
                {
                    child.Active = true;
                    GameObject child2 = InstantiateChild();
                    child2.transform.SetParent(child.rectTransform, false);

                    if (PoolerVisibleEvent != null)
                    {
                        PoolerVisibleEvent(child2, child.ID);
                    }

                    _cellMax = i;

                    if (_cellMin == -1)
                    {
                        _cellMin = i;
                    }
                }
            }

            if (_cellMax == -1)
            {
                // With nothing in range, both ends sit on the last index, so later steps can only
                // grow toward lower indices.
                _cellMin = _children.Length - 1;
                _cellMax = _children.Length - 1;
            }
        }

        private GameObject GetPlaceholderFromId(int id)
        {

            for (int i = 0; i < _children.Length; i++)
            {
                ScrollerPooler child = _children[i];
                if (child.ID == id)
                {
                    return child.gameObject;
                }
            }

            return null;
        }

        public void ScrollToId(int id)
        {
            GameObject item = GetPlaceholderFromId(id);

            if (item)
            {
                // Only the normalized position is set; cells follow through the scroll listener
                // once Load has added it, or through a later Load.
                ScrollToY(item.transform.localPosition.y);
            }
        }

        public void ScrollToY(float y)
        {
            float childheight = _children[0].GetComponent<RectTransform>().rect.height;
            float parentheight = ScrollRect.GetComponent<RectTransform>().rect.height;
            float contentheight = _children[0].transform.parent.GetComponent<RectTransform>().rect.height;
            float div = 1.0f / (contentheight - parentheight);
            // Example: a cell height of 100, viewport of 400 and content of 1400 give div 1/1000;
            // y of -600 gives 1 + (-600 + 200 - 50)/1000 = 0.55. Every cell is measured with the
            // first placeholder's height.
            float normalizedposition = 1f + (div * (y + (parentheight * 0.5f) - (childheight * 0.5f)));

            ScrollRect.verticalNormalizedPosition = Mathf.Clamp(normalizedposition, 0f, 1f);
        }
    }
}
