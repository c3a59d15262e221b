/*
 * Shows the debug level list. SetViewData instantiates one copy of the item template per ViewData
 * under the content transform and forwards each item's click as OnLevelButtonClicked. Clear
 * unhooks and destroys those items, and the close button only deactivates the panel's GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.test
{
	public class SinglePlayerDebugPanelView : View
	{

		public event Action<int> OnLevelButtonClicked;
		
		[SerializeField]
		private Button _closeButton;

		[SerializeField]
		private Transform _contenTransform;

		[SerializeField]
		private GameObject _itemGameObject;
		
		protected override void OnEnable()
		{
			base.OnEnable();
			_closeButton.onClick.AddListener(OnCloseButtonClicked);
		}

		protected override void OnDisable()
		{
			_closeButton.onClick.RemoveListener(OnCloseButtonClicked);
			base.OnDisable();
		}
		
		private void OnCloseButtonClicked()
		{
			gameObject.SetActive(false);
		}

		public void SetViewData(IList<ViewData> viewDatas)
		{
			// Without a content parent nothing is created; an empty list also creates nothing.
			if (_contenTransform == null)
			{
				return;
			}
			
			for (var index = 0; index < viewDatas.Count; index++)
			{
				var viewData = viewDatas[index];
				var itemGo = GameObject.Instantiate(_itemGameObject);
				itemGo.transform.SetParent(_contenTransform, false);
				itemGo.transform.localPosition = Vector3.zero;
				itemGo.transform.localScale = Vector3.one;
				// Each copy is activated explicitly, so it shows even when the template object is
				// inactive.
				itemGo.SetActive(true);

				var item = itemGo.GetComponent<SinglePlayerDebugItem>();
				item.SetData(viewData.ID, viewData.Name);
				item.OnButtonClick += OnItemButtonClicked;
			}
		}

		private void OnItemButtonClicked(int levelId)
		{
			if (OnLevelButtonClicked != null)
			{
				OnLevelButtonClicked(levelId);
			}
		}

		public void Clear()
		{
			// Passing true also collects inactive items, so hidden rows are removed too; each row
			// is unsubscribed before it is destroyed.
			var items = _contenTransform.GetComponentsInChildren<SinglePlayerDebugItem>(true);

			foreach (var singlePlayerDebugItem in items)
			{
				singlePlayerDebugItem.OnButtonClick -= OnItemButtonClicked;
				GameObject.Destroy(singlePlayerDebugItem.gameObject);
			}
		}
	}
}
