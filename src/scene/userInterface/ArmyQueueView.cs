/*
 * Draws the training queue as a list of pooled row objects. SetViewData grows or shrinks that list
 * to match the number of ViewData entries, reorders the rows to follow the data, and writes each
 * entry into its row. Each row's remove click is passed on through OnRemoveClicked, and disabling
 * the view returns every row to the resource provider. The remaining setters switch individual
 * labels on or off.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
	public class ArmyQueueView : View
	{
		[SerializeField] protected Transform QueuRow;
		[SerializeField] protected TextMeshProUGUI QueuRowAmountLeft;
		[SerializeField] protected TextMeshProUGUI TotalTime;
		[SerializeField] protected TextMeshProUGUI UnitJoinText;
		[SerializeField] protected TextMeshProUGUI HintText;
		[SerializeField] protected Transform QueuRowTextTransform;
		[SerializeField] protected Transform ContentTransform;

		/// <summary>
		/// After SetViewData, the row at each index shows the ViewData at the same index.
		/// </summary>
		protected IList<PooledUnityObject> PooledUnityObjects;
		protected IResourceProvider ResourceProvider;
		

		[SerializeField] 
		private TextMeshProUGUI _infoText;

		private Dictionary<int, ClickRate> _timeMap;

		public event Action<int, int> OnRemoveClicked;

		protected override void Awake()
		{
			base.Awake();
			
			PooledUnityObjects = new List<PooledUnityObject>();
		}

		/// <summary>
		/// Each row's handler is detached before the row is returned, so a reused pooled row does
		/// not keep calling into this view.
		/// </summary>
		private void OnDisable()
		{
			for (var i = 0; i < PooledUnityObjects.Count; i++)
			{
				var model = PooledUnityObjects[i];
				QueueItem queueItem = model.GetComponent<QueueItem>();
				if (queueItem != null)
				{
					queueItem.RemoveButtonClicked -= QueueItemOnRemoveButtonClicked;
				}

				ResourceProvider.Return(ref model);
			}

			PooledUnityObjects.Clear();
		}	

		public void Initialize(IResourceProvider resources)
		{
			ResourceProvider = resources;
		}

		public void SetViewData(IList<QueueItem.ViewData> viewDatas)
		{
			if (ContentTransform == null)
			{
				return;
			}

			// For example, 5 entries and 3 existing rows spawns 2; if the result is zero or
			// negative, the loop does not run.
			int numbersOfItemsToSpawn = viewDatas.Count - PooledUnityObjects.Count;
			for (var i = 0; i < numbersOfItemsToSpawn; i++)
			{
				PooledUnityObject model = ResourceProvider.Get("prefabs/userInterface/QueueItem");

				PooledUnityObjects.Add(model);

				QueueItem queueItem = model.GetComponent<QueueItem>();

				if (queueItem != null)
				{
					queueItem.transform.SetParent(ContentTransform, false);
					queueItem.RemoveButtonClicked += QueueItemOnRemoveButtonClicked;
				}
			}

			// Walks backwards so RemoveAt does not shift rows that are still to be visited; e.g. 5
			// rows and 3 entries removes indices 4 then 3.
			for (var i = PooledUnityObjects.Count - 1; i >= viewDatas.Count; i--)
			{
				PooledUnityObject model = PooledUnityObjects[i];

				QueueItem queueItem = model.GetComponent<QueueItem>();
				if (queueItem != null)
				{
					queueItem.RemoveButtonClicked -= QueueItemOnRemoveButtonClicked;
				}

				ResourceProvider.Return(ref model);
				PooledUnityObjects.RemoveAt(i);
			}

			for (var i = 0; i < viewDatas.Count; i++)
			{
				var viewData = viewDatas[i];
				
				PooledUnityObject model = PooledUnityObjects[i];
				// Keeps the on-screen order the same as the data order, since reused rows may sit
				// at other positions.
				model.AsTransform().SetSiblingIndex(i);

				QueueItem queueItem = model.GetComponent<QueueItem>();
				queueItem.SetViewData(viewData);
				// Re-applies the click-rate table on every refresh; SetTimeMap must have been
				// called first, as the mediator does on registration.
				queueItem.InitializeTimeMap(_timeMap);
			}
		}

		internal void SetTimeMap(Dictionary<int, ClickRate> timeMap)
		{
			_timeMap = timeMap;
		}

		internal void SetQueuRowAmountLeft(int amount)
		{
			// A zero or negative amount hides the label's container, but the text is still
			// updated.
			QueuRowTextTransform.gameObject.SetActive(amount > 0);
			QueuRowAmountLeft.text = amount.ToString();
		}


		internal void SetHintTextActive(bool state)
		{
			HintText.gameObject.SetActive(state);	
		}
		
		internal void SetQueuRowActive(bool state)
		{
			// Moving the row last among its parent's children places it after any siblings added
			// earlier.
			QueuRow.SetAsLastSibling();
			QueuRow.gameObject.SetActive(state);
		}

		internal void SetTotalTime(string timeLeft)
		{
			TotalTime.text = timeLeft;
		}

		internal void SetUnitJoinTextActive(bool state)
		{
			UnitJoinText.gameObject.SetActive(state);
		}

		internal void SetInfoTextActive(bool state)
		{
			_infoText.gameObject.SetActive(state);
		}

		private void QueueItemOnRemoveButtonClicked(int i, int count)
		{
			if (OnRemoveClicked != null)
			{
				OnRemoveClicked(i, count);
			}
		}
	}
}
