/*
 * Shows one progress bar per currency and turns clicks and focus changes on the panel into events
 * keyed by currency type. Slots are matched by index across CurrencyDisplayOrder, progressViews,
 * hintButtons and deselectableButtons, so these must line up in the inspector. Button listeners
 * and deselect handlers are attached in OnEnable and detached in OnDisable. The top-level
 * Deselectable component forwards the UI event system's deselect callback as a plain event.
 */
using jalnemex.strategy.scene.userInterface;
using strange.extensions.mediation.impl;
using System;
using System.Collections.Generic;
using jalnemex.strategy.currency;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Attach it to a selectable UI element; Unity's event system calls OnDeselect when that element
/// loses selection.
/// </summary>
public class Deselectable : MonoBehaviour, UnityEngine.EventSystems.IDeselectHandler
{
    public event Action Deselected;

    public void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        Deselected?.Invoke();
    }
}


namespace jalnemex.strategy.scene.userInterface
{
    public class CurrencyPanelView : View
    {
        [SerializeField]
        public List<CurrencyType> CurrencyDisplayOrder;
        [SerializeField]
        private CurrencyProgressView[] progressViews;
        [SerializeField]
        private Button[] hintButtons;
        
        [SerializeField] 
        private Deselectable[] deselectableButtons;

        /// <summary>
        /// Holds the exact delegate subscribed for each slot, because a lambda can only be
        /// unsubscribed with the same instance.
        /// </summary>
        [SerializeField]
        private Action[] deselectableActions;

        [SerializeField]
        private Button addOpalsButton;
        
        [SerializeField]
        ResourceStashButton[] _resourceStashButtons;

        /// <summary>
        /// When set, the add button is hidden at Awake; its click listener is still managed in
        /// OnEnable and OnDisable.
        /// </summary>
        [SerializeField] bool hideAddOpalsButton;

        public event Action<CurrencyType> OpenStashRequest;
        public event Action<CurrencyType> OpenHintClicked;
        public event Action<CurrencyType> HintDeselected; 

        public event Action AddOpalsButtonClicked;

        protected override void Awake()
        {
            base.Awake();
            if (addOpalsButton != null)
            {
                addOpalsButton.gameObject.SetActive(!hideAddOpalsButton);
            }

            // Sized in Awake because Unity runs Awake before the first OnEnable, which fills this
            // array. Its length must cover every hintButtons index.
            deselectableActions = new Action[deselectableButtons.Length];
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (addOpalsButton != null)
            {
                addOpalsButton.onClick.AddListener(OnAddOpalsButtonClicked);
            }

            // The loop runs over hintButtons.Length, so deselectableButtons and
            // CurrencyDisplayOrder need at least that many entries.
            for (int i = 0; i < hintButtons.Length; i++)
            {
                // A for loop shares one variable across iterations, so without this per-iteration
                // copy every lambda would see the final value of i.
                var j = i; //because lambdas
                hintButtons[i].onClick.AddListener(() => { OnProgressClicked(CurrencyDisplayOrder[j]); });
                deselectableActions[i] = () => { OnProgressDeselected(CurrencyDisplayOrder[j]); };
                deselectableButtons[i].Deselected += deselectableActions[i];
            }
            
            foreach (var  resourceStashButton in _resourceStashButtons)
            {
                resourceStashButton.OnOpenButtonClicked += OnOpenStashRequest;
            }
        }

        void OnOpenStashRequest(CurrencyType currencyType)
        {
            OpenStashRequest?.Invoke(currencyType);
        }

        private void OnProgressClicked(CurrencyType currencyType)
        {
            OpenHintClicked?.Invoke(currencyType);
        }
        
        private void OnProgressDeselected(CurrencyType currencyType)
        {
            Debug.Log("Deselected " + currencyType);
            HintDeselected?.Invoke(currencyType);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (addOpalsButton != null)
            {
                addOpalsButton.onClick.RemoveListener(OnAddOpalsButtonClicked);
            }

            // RemoveAllListeners clears every runtime listener on the button, not only the lambda
            // added in OnEnable.
            for (int i = 0; i < hintButtons.Length; i++)
            {
                hintButtons[i].onClick.RemoveAllListeners();
                
                deselectableButtons[i].Deselected -= deselectableActions[i];
                // Clearing the slot drops the old lambda; OnEnable creates a fresh one the next
                // time.
                deselectableActions[i] = null;
            }
            
            foreach (var  resourceStashButton in _resourceStashButtons)
            {
                resourceStashButton.OnOpenButtonClicked -= OnOpenStashRequest;
            }
        }

        private void OnAddOpalsButtonClicked()
        {
            AddOpalsButtonClicked?.Invoke();
        }

        public void SetIcon(int index, Sprite currencyIcon)
        {
            if (index >= 0 && index < progressViews.Length)
            {
                progressViews[index].SetIcon(currencyIcon);
            }
        }

        /// <summary>
        /// An index out of range, including the -1 that IndexOf gives for an unknown currency, is
        /// ignored.
        /// </summary>
        public void SetCurrency(int index, int amount, int maxAmount)
        {
            if (index >= 0 && index < progressViews.Length)
            {
                progressViews[index].SetAmount(amount, maxAmount);
            }
        }
    }
}
