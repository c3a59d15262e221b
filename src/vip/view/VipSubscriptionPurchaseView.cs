/*
 * Keeps an inspector-assigned set of SpeedUpPanel rows and turns each row's buy and speed-up
 * clicks into BuyClicked and ActivateClicked events that carry that row's subscription type. The
 * closures are stored per row in arrays that Awake sizes to the panel count. This lets rebinding
 * remove the previous closure, and lets disable and enable detach and reattach the same delegates.
 * The mediator calls SetSubscriptionPanelCount and SetSubscriptionPanelButtonCallbacks, then
 * SetSubscriptionPanel for each row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.vip.view
{
    /// <summary>
    /// One row a VIP subscription, with its duration, stock and price; buying and activating are
    /// raised with the row's subscription type.
    /// </summary>
    public class VipSubscriptionPurchaseView : SoundView
    {
        [SerializeField]
        public Button BackButton;

        [SerializeField]
        public Button CloseButton;

        [SerializeField]
        public Button BackgroundButton;

        /// <summary>
        /// The empty default keeps the loops, and the arrays sized in Awake, valid when no panel is
        /// assigned.
        /// </summary>
        [SerializeField]
        private SpeedUpPanel[] _subscriptionPanels = new SpeedUpPanel[0];

        /// <summary>
        /// The exact delegates are kept so they can be removed on rebinding and on disable.
        /// </summary>
        private Action[] _buyActions;
        private Action[] _activateActions;

        public event Action<VipSubscriptionType> BuyClicked;
        public event Action<VipSubscriptionType> ActivateClicked;

        void Awake()
        {
            _buyActions = new Action[_subscriptionPanels.Length];
            _activateActions = new Action[_subscriptionPanels.Length];
        }

        /// <summary>
        /// Types beyond the number of rows are skipped.
        /// </summary>
        public void SetSubscriptionPanelButtonCallbacks(List<VipSubscriptionType> types)
        {
            for (int i = 0; i < types.Count && i < _subscriptionPanels.Length; i++)
            {
                // This is a fresh local on each iteration, so each closure raises its own row's
                // type instead of sharing one variable.
                VipSubscriptionType type = types[i];
                // Removing the old closure first keeps one handler per row. Without it, binding
                // twice would raise the event twice per click.
                if (_buyActions[i] != null)
                {
                    _subscriptionPanels[i].BuyClicked -= _buyActions[i];
                }

                _buyActions[i] = () => BuyClicked?.Invoke(type);
                _subscriptionPanels[i].BuyClicked += _buyActions[i];

                if (_activateActions[i] != null)
                {
                    _subscriptionPanels[i].SpeedUpClicked -= _activateActions[i];
                }

                // The panel's SpeedUpClicked serves as the activate button.
                _activateActions[i] = () => ActivateClicked?.Invoke(type);
                _subscriptionPanels[i].SpeedUpClicked += _activateActions[i];
            }
        }

        public void SetSubscriptionPanelCount(int count)
        {
            for (int i = 0; i < _subscriptionPanels.Length; i++)
            {
                // With five panels and a count of 3, panels 0 to 2 are shown and panels 3 and 4
                // are hidden.
                _subscriptionPanels[i].gameObject.SetActive(i < count);
            }
        }

        /// <summary>
        /// An out-of-range index is ignored.
        /// </summary>
        public void SetSubscriptionPanel(int index, string name, float durationSeconds, string description, string countFormat, int count, int price, bool onlyBuy, string buyTitle, bool animate)
        {
            if (index < 0 || index >= _subscriptionPanels.Length)
            {
                return;
            }

            _subscriptionPanels[index].SetName(name);
            _subscriptionPanels[index].SetTime(durationSeconds);
            _subscriptionPanels[index].SetDescription(description);
            _subscriptionPanels[index].SetCount(countFormat, count, onlyBuy, animate);
            _subscriptionPanels[index].SetPrice(price);
            _subscriptionPanels[index].SetBuyButtonTitle(buyTitle);
        }

        protected override void OnEnable()
        {
            for (int i = 0; i < _subscriptionPanels.Length; i++)
            {
                // Slots stay null until callbacks are bound, so nothing is attached on an enable
                // before the first binding. Later enables reattach what OnDisable removed.
                if (_buyActions != null && _buyActions[i] != null)
                {
                    _subscriptionPanels[i].BuyClicked += _buyActions[i];
                }

                if (_activateActions != null && _activateActions[i] != null)
                {
                    _subscriptionPanels[i].SpeedUpClicked += _activateActions[i];
                }
            }

            base.OnEnable();
        }

        protected override void OnDisable()
        {
            for (int i = 0; i < _subscriptionPanels.Length; i++)
            {
                if (_buyActions[i] != null)
                {
                    _subscriptionPanels[i].BuyClicked -= _buyActions[i];
                }

                if (_activateActions[i] != null)
                {
                    _subscriptionPanels[i].SpeedUpClicked -= _activateActions[i];
                }
            }

            base.OnDisable();
        }
    }
}
