/*
 * Shows a long vertical list with a fixed pool of child objects, moving items from one end of the
 * pool to the other as the user scrolls and rebinding them through LoadItemEvent. A padding object
 * at the top is resized to stand in for items moved away, and _dataIndexMin and _dataIndexMax hold
 * the data range the pool shows. MaxItems and a LoadItemEvent subscriber must be set before
 * Restart, which raises the event directly.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
	public class ListContentScroller : MonoBehaviour
	{
		[SerializeField]
		private ScrollRect ScrollRect;
		[SerializeField]
		private GameObject Content;
		[SerializeField]
		public int MaxItems;

		private RectTransform _topPaddingTransform;
		private RectTransform _scrollRectTransform;
		private float _prevScroll;
		private bool _ignoreNextEvent;

		private int _dataIndexMin = -1;
		private int _dataIndexMax = -1;
		const int offset = 1;

		public event Action<GameObject, int> LoadItemEvent;

		public void Restart()
		{
			_scrollRectTransform = ScrollRect.transform as RectTransform;

			if (_topPaddingTransform != null)
			{
				_topPaddingTransform.SetParent(null, false);
				// It is detached before Destroy, which Unity defers, so the loop below does not
				// count it as a child.
				Destroy(_topPaddingTransform.gameObject);
			}

			var children = 0;
			foreach (Transform child in Content.transform)
			{
				if (MaxItems <= children)
				{
					child.gameObject.active = false;
				}
				else
				{
					child.gameObject.active = true;

					this.LoadItemEvent(child.gameObject, children);
				}
				
				children++;
			}

			_dataIndexMin = 0;
			// With 10 pooled children and MaxItems 4, children 0-3 get data 0-3, the rest are
			// hidden, and the range ends at 3.
			_dataIndexMax = Mathf.Min(children, MaxItems) - 1;

			var go = new GameObject("TopPadding");
			go.AddComponent<LayoutElement>();
			go.transform.SetParent(Content.transform, false);
			go.transform.SetAsFirstSibling();
			_topPaddingTransform = go.transform as RectTransform;
			_topPaddingTransform.sizeDelta = Vector2.zero;

			ScrollRect.onValueChanged.AddListener(HandleScrollChange);
		}

		private bool TryLoadPrev()
		{
			if (_dataIndexMin == 0)
			{
				return false;
			}

			var lastChild = Content.transform.GetChild(Content.transform.childCount - 1) as RectTransform;
			var lastChildPos = _scrollRectTransform.InverseTransformPoint(lastChild.position);
			lastChildPos.x += offset;
			// If the last item, tested one unit right of its position, still lies inside the
			// scroll view, nothing is recycled.
			var isLastVisible = _scrollRectTransform.rect.Contains(lastChildPos);
			if (isLastVisible)
				return false;

			var child = Content.transform.GetChild(Content.transform.childCount - 1) as RectTransform;
			this.LoadItemEvent(child.gameObject, _dataIndexMin - 1);

			_topPaddingTransform.sizeDelta = new Vector2(0, _topPaddingTransform.rect.height - child.rect.height);
			child.SetSiblingIndex(1);

			_dataIndexMin--;
			_dataIndexMax--;

			_ignoreNextEvent = true;

			return true;
		}

		private bool TryLoadNext()
		{
			if (_dataIndexMax + 1 == this.MaxItems)
			{
				return false;
			}

			var firstChild = Content.transform.GetChild(1) as RectTransform;
			var firstChildPos = _scrollRectTransform.InverseTransformPoint(firstChild.position);
			firstChildPos.x += offset;
			// Tests a point one unit right of the item and its height less one unit below its
			// position.
			firstChildPos.y -= firstChild.rect.height - offset;
			var isFirstVisible = _scrollRectTransform.rect.Contains(firstChildPos);
			if (isFirstVisible)
				return false;

			firstChild.SetAsLastSibling();
			this.LoadItemEvent(firstChild.gameObject, _dataIndexMax + 1);

			_topPaddingTransform.sizeDelta = new Vector2(0, _topPaddingTransform.rect.height + firstChild.rect.height);

			_dataIndexMin++;
			_dataIndexMax++;

			// Recycling moves the layout and raises another scroll event; the flag makes that
			// event only record the new position.
			_ignoreNextEvent = true;

			return true;
		}

		public void HandleScrollChange(Vector2 value)
		{
			if (_ignoreNextEvent)
			{
				_prevScroll = ScrollRect.verticalNormalizedPosition;
				_ignoreNextEvent = false;
				return;
			}

			var diff = (_prevScroll - ScrollRect.verticalNormalizedPosition);
			// Smaller moves leave _prevScroll unchanged, so they add up: two steps of 0.003
			// trigger on the second step.
			if (Mathf.Abs(diff) > 0.005)
			{
				// A falling normalized position means scrolling toward the bottom; each loop
				// repeats until no further item can move.
				var isNext = diff > 0;
				if (isNext)
				{
					while (TryLoadNext())
					{
					}

				}
				else
				{
					while (TryLoadPrev())
					{
					}
				}

				_prevScroll = ScrollRect.verticalNormalizedPosition;
			}
		}
	}
}
