/*
 * Holds a fixed array of VipPointPanel cards and turns their argument-free click delegates into
 * BuyClicked and ActivateClicked events that carry a VipPointType. SetVipPointPanelButtonCallbacks
 * builds one closure per slot and stores it, so OnEnable and OnDisable can add and remove the same
 * closure. SetVipPointsPanel pushes all display data to one slot and ignores out-of-range indices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.vip.view
{
    public class VipPointPurchaseView : SoundView
    {
        [SerializeField]
        public Button BackButton;

        [SerializeField]
        public Button CloseButton;

        [SerializeField]
        public Button BackgroundButton;

        [SerializeField]
        public VipPointsTopPanel VipPointsTopPanel;

        [SerializeField]
        private VipPointPanel[] _vipPointPanels;

        /// <summary>
        /// One stored closure per panel slot. The arrays are sized in Awake, which must run before
        /// callbacks are bound.
        /// </summary>
        private Action[] _vipPointPanelBuyActions;
        private Action[] _vipPointPanelActivateActions;


        public event Action<VipPointType> BuyClicked;
        public event Action<VipPointType> ActivateClicked;

        void Awake()
        {
            _vipPointPanelBuyActions = new Action[_vipPointPanels.Length];
            _vipPointPanelActivateActions = new Action[_vipPointPanels.Length];
        }

        public void SetVipPointPanelButtonCallbacks(List<VipPointType> types)
        {
            for (int i = 0; i < types.Count; i++)
            {
                VipPointType type = types[i];
                // Types beyond the number of panels are skipped.
                if (i >= 0 && i < _vipPointPanels.Length)
                {
                    // The previous closure is removed before it is replaced, so repeated calls do
                    // not stack handlers on the same panel.
                    if (_vipPointPanelBuyActions[i] != null)
                    {
                        _vipPointPanels[i].BuyClicked -= _vipPointPanelBuyActions[i];
                    }

                    // type is declared inside the loop, so each closure captures its own value.
                    _vipPointPanelBuyActions[i] = () => OnBuyClicked(type);
                    _vipPointPanels[i].BuyClicked += _vipPointPanelBuyActions[i];

                    if (_vipPointPanelActivateActions[i] != null)
                    {
                        _vipPointPanels[i].ActivateClicked -= _vipPointPanelActivateActions[i];
                    }

                    // Activate clicks go through OnSpeedUpClicked to the ActivateClicked event.
                    _vipPointPanelActivateActions[i] = () => OnSpeedUpClicked(type);
                    _vipPointPanels[i].ActivateClicked += _vipPointPanelActivateActions[i];
                }
            }
        }

        public void SetVipPointsPanel(int index, string name, int pointAmount, string description, string countFormat, int count, int price, bool onlyBuy, string buyTitle, bool animate)
        {
            if (index >= 0 && index < _vipPointPanels.Length) 
            {
                _vipPointPanels[index].SetName(name);
                _vipPointPanels[index].SetPointAmount(pointAmount);
                _vipPointPanels[index].SetDescription(description);
                // onlyBuy and the count together decide whether the panel shows Buy or Activate.
                _vipPointPanels[index].SetCount(countFormat, count, onlyBuy, animate);
                _vipPointPanels[index].SetPrice(price);
                _vipPointPanels[index].SetBuyButtonTitle(buyTitle);
            }
        }


        /// <summary>
        /// Re-adds the stored closures that OnDisable removed. Slots that were never bound stay
        /// null and are skipped.
        /// </summary>
        protected override void OnEnable()
        {
            for (int i = 0; i < _vipPointPanels.Length; i++)
            {
                if (_vipPointPanelBuyActions[i] != null)
                {
                    _vipPointPanels[i].BuyClicked += _vipPointPanelBuyActions[i];
                }

                if (_vipPointPanelActivateActions[i] != null)
                {
                    _vipPointPanels[i].ActivateClicked += _vipPointPanelActivateActions[i];
                }
            }

            base.OnEnable();
        }

        protected override void OnDisable()
        {
            for (int i = 0; i < _vipPointPanels.Length; i++)
            {
                if (_vipPointPanelBuyActions[i] != null)
                {
                    _vipPointPanels[i].BuyClicked -= _vipPointPanelBuyActions[i];
                }

                if (_vipPointPanelActivateActions[i] != null)
                {
                    _vipPointPanels[i].ActivateClicked -= _vipPointPanelActivateActions[i];
                }
            }

            base.OnDisable();
        }

        void OnBuyClicked(VipPointType type)
        {
            if (BuyClicked != null)
            {
                BuyClicked(type);
            }
        }

        void OnSpeedUpClicked(VipPointType type)
        {
            if (ActivateClicked != null)
            {
                ActivateClicked(type);
            }
        }

        /// <summary>
        /// Panels at an index of count or higher are hidden. For example, with 6 panels and 4
        /// types, the last two are hidden.
        /// </summary>
        public void SetVipPointPanelCount(int count)
        {
            for (int i = 0; i < _vipPointPanels.Length; i++)
            {
                _vipPointPanels[i].gameObject.SetActive(i < count);
            }
        }

        /// <summary>
        /// Does nothing when no top panel is assigned.
        /// </summary>
        public void UpdateTopPanel( string description, string current, string next, string currLevel, string nextLevel, string currPoints, float fillAmount)
        {
            if (this.VipPointsTopPanel != null)
            {
                this.VipPointsTopPanel.SetDescription(description);
                this.VipPointsTopPanel.SetProgressBar(current, next, currLevel, nextLevel, currPoints, fillAmount);
            }
        }
    }
}
