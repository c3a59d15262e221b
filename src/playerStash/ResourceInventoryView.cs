/*
 * Displays stash entries as a list of pooled item panels under a container and relays their buy
 * and activate clicks as its own events. SetStashItemData grows or shrinks the pooled panel list
 * to match the data, then writes each entry into the panel at the same index and subscribes to
 * that panel's buttons. Initialize must run first, since it creates the panel list and supplies
 * the resource provider. AnimateCurrency replays the gold and water gain effects, and they are
 * hidden when the view is disabled.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.core.ui;
using jalnemex.strategy.currency;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.playerStash
{
    public class ResourceInventoryView : View
    {
        [SerializeField] 
        public GameObject stashItemPrefab;
        
        [SerializeField] 
        public Transform containter;

        [SerializeField]
        public GameObject GainGoldObject;
        
        [SerializeField]
        public GameObject GainWaterObject;

        public event Action<StashType> BuyClicked;
        public event Action OnUpdate;
        public event Action<CurrencyType, int> ActivateClicked;

        /// <summary>
        /// The panel at index i shows entry i of the last data set; the list is null until
        /// Initialize runs.
        /// </summary>
        protected IList<PooledUnityObject> PooledUnityObjects;
        
        protected IResourceProvider ResourceProvider;
        
        public void Initialize(IResourceProvider resources)
        {
            PooledUnityObjects = new List<PooledUnityObject>();
            ResourceProvider = resources;
        }

        /// <summary>
        /// Example: 5 panels and 3 entries give a missingCount of -2, so no panels are created,
        /// panels 4 and 3 are returned, and panels 0 to 2 are filled. With 2 panels and 4 entries,
        /// 2 more panels are created.
        /// </summary>
        public void SetStashItemData(List<StashItemData> datas)
        {
            int i;
            int missingCount = datas.Count - PooledUnityObjects.Count;
            for (i = 0; i < missingCount; i++)
            {
                // Create objects
                var unityObject = ResourceProvider.Get("prefabs/userInterface/StashItemPanel");
                            
                PooledUnityObjects.Add(unityObject);

                var itemPanel = unityObject.GetComponent<StashItemPanel>();
                if (itemPanel != null)
                {
                    itemPanel.transform.SetParent(containter, false);
                }
            }

            // Walks backwards so that RemoveAt does not shift the indices still to be visited.
            for (i = PooledUnityObjects.Count - 1; i >= datas.Count; i--)
            {
                // Delete unused objects
                var unityObject = PooledUnityObjects[i];
                var itemPanel = unityObject.GetComponent<StashItemPanel>();
                              
                // Unsubscribes before returning the object to the provider, so a panel reused
                // elsewhere does not keep raising this view's events.
                SetActionsForButtons(itemPanel, false);
                    
                ResourceProvider.Return(ref unityObject);
                PooledUnityObjects.RemoveAt(i);
            }

            for (i = 0; i < datas.Count; i++)
            {
                var data = datas[i];
                var unityObject = PooledUnityObjects[i];
                var itemPanel = unityObject.GetComponent<StashItemPanel>();

                itemPanel.SetName(data.Title);
                itemPanel.SetValue(data.Type, data.Value, data.CurrencyType);
                itemPanel.SetDescription(data.Description);
                itemPanel.SetCount(data.CountFormat, data.Count);
                itemPanel.SetPrice(data.Price);
                
                // Repeating this on every refresh adds no duplicate handlers, because the panel's
                // ActionsAdded flag is checked first.
                SetActionsForButtons(itemPanel, true);
            }
        }

        /// <summary>
        /// Hides both gain effects so they are not left visible when the view is shown again.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();

            GainGoldObject.TrySetActive(false);
            GainWaterObject.TrySetActive(false);
        }

        /// <summary>
        /// Raises OnUpdate; the mediator answers by rebuilding the data and sending it back.
        /// </summary>
        public void UpdateViewData()
        {
            OnUpdate?.Invoke();
        }

        /// <summary>
        /// true subscribes this view to the panel's clicks and false unsubscribes it. ActionsAdded
        /// records the current state, so neither direction runs twice in a row.
        /// </summary>
        public void SetActionsForButtons(StashItemPanel panel, bool state)
        {
            bool setState = true;

            if (state != setState)
            {
                if (panel.ActionsAdded)
                {
                    panel.BuyClicked -= OnBuyClicked;
                    panel.ActivateClicked -= OnActivateClicked;
                    panel.ActionsAdded = false;
                }
            }
            else if (state == setState)
            {
                if (!panel.ActionsAdded)
                {
                    panel.BuyClicked += OnBuyClicked;
                    panel.ActivateClicked += OnActivateClicked;
                    
                    panel.ActionsAdded = true;   
                }
            }
        }

        /// <summary>
        /// Returns every panel to the provider after detaching its handlers, then empties the list,
        /// so the next SetStashItemData creates all panels anew.
        /// </summary>
        public void RemoveObjects()
        {
            for (int i = 0; i < PooledUnityObjects.Count; i++)
            {
                var unityObject = PooledUnityObjects[i];
                var itemPanel = unityObject.GetComponent<StashItemPanel>();
                
                SetActionsForButtons(itemPanel, false);
                ResourceProvider.Return(ref unityObject);
            }
            
            PooledUnityObjects.Clear();
        }

        private void OnBuyClicked(StashType type)
        {
            BuyClicked?.Invoke(type);
        }
        
        private void OnActivateClicked(CurrencyType type, int value)
        {
            ActivateClicked?.Invoke(type, value);
        }

        public void AnimateCurrency(CurrencyType type)
        {
            // The effect is turned off before on, so a repeat call while it is still active starts
            // it over.
            if (type == CurrencyType.Gold)
            {
                GainGoldObject.TrySetActive(false);
                GainGoldObject.TrySetActive(true);
            }
            
            if (type == CurrencyType.Water)
            {
                GainWaterObject.TrySetActive(false);
                GainWaterObject.TrySetActive(true);
            }
        }
    }

    /// <summary>
    /// Display data for one panel; CountFormat is localized text that is passed to the panel
    /// together with Count.
    /// </summary>
    public class StashItemData
    {
        public StashType Type;
        public CurrencyType CurrencyType;
        public string Title;
        public string Description;
        public int Price;
        public int Value;
        public int Count;
        public string CountFormat;
        public bool Animate;
    }
}
