/*
 * A view that holds a fixed set of SpeedUpPanel rows and turns their button clicks into events
 * tagged with a token type. Each panel's closures are kept in arrays, so they can be detached and
 * reattached on disable and enable, or replaced when callbacks are set again. The mediator calls
 * SetSpeedUpPanelCount, then SetSpeedUpPanelButtonCallbacks, then SetSpeedUpPanel for each index.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using jalnemex.strategy.speedUpToken;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class StashSpeedUpInventoryView : SoundView
    {
        public event Action<SpeedUpTokenType> BuyClicked;
        public event Action<SpeedUpTokenType> SpeedUpClicked;

        [SerializeField]
        private SpeedUpPanel[] _speedUpPanels;

        private Action[] _speedUpPanelBuyActions;
        private Action[] _speedUpPanelSpeedUpActions;
        
        void Awake()
        {
            // The action arrays match the panel array's length, and OnEnable and OnDisable index
            // them in parallel. Unity runs Awake before the first OnEnable.
            _speedUpPanelBuyActions = new Action[_speedUpPanels.Length];
            _speedUpPanelSpeedUpActions = new Action[_speedUpPanels.Length];
        }

        public void SetSpeedUpPanelButtonCallbacks(List<SpeedUpTokenType> tokenTypes)
        {
            for (int i = 0; i < tokenTypes.Count; i++)
            {
                SpeedUpTokenType type = tokenTypes[i];

                // Token types beyond the number of panels get no callbacks.
                if (i >= 0 && i < _speedUpPanels.Length)
                {
                    // The previous closure is detached first, so rebinding a panel never leaves
                    // two handlers firing.
                    if (_speedUpPanelBuyActions[i] != null)
                    {
                        _speedUpPanels[i].BuyClicked -= _speedUpPanelBuyActions[i];
                    }

                    // The type variable is declared inside the loop body, so each closure captures
                    // its own token type.
                    _speedUpPanelBuyActions[i] = () => { OnBuyClicked(type); };
                    // While the view is disabled, the closure is only stored, and OnEnable
                    // attaches it later. This avoids subscribing it twice.
                    if (isActiveAndEnabled)
                    {
                        _speedUpPanels[i].BuyClicked += _speedUpPanelBuyActions[i];
                    }

                    if (_speedUpPanelSpeedUpActions[i] != null)
                    {
                        _speedUpPanels[i].SpeedUpClicked -= _speedUpPanelSpeedUpActions[i];
                    }

                    _speedUpPanelSpeedUpActions[i] = () => { OnSpeedUpClicked(type); };
                    if (isActiveAndEnabled)
                    {
                        _speedUpPanels[i].SpeedUpClicked += _speedUpPanelSpeedUpActions[i];
                    }
                }
            }
        }

        public void SetSpeedUpPanel(int index, string name, float time, string description, string countFormat, int count, int price, bool onlyBuy, string buyTitle, bool animate)
        {
            // An index outside the panel array is ignored, for example a token ID whose position
            // has no panel.
            if (index >= 0 && index < _speedUpPanels.Length)
            {
                _speedUpPanels[index].SetName(name);
                _speedUpPanels[index].SetTime(time);
                _speedUpPanels[index].SetDescription(description);
                // SetCount also chooses which of the panel's two buttons is visible.
                _speedUpPanels[index].SetCount(countFormat, count, onlyBuy, animate);
                _speedUpPanels[index].SetPrice(price);
                _speedUpPanels[index].SetBuyButtonTitle(buyTitle);
            }
        }

        protected override void OnEnable()
        {
            // The stored closures are reattached for every panel that has them.
            for (int i = 0; i < _speedUpPanels.Length; i++)
            {
                if (_speedUpPanelBuyActions[i] != null)
                {
                    _speedUpPanels[i].BuyClicked += _speedUpPanelBuyActions[i];
                }

                if (_speedUpPanelSpeedUpActions[i] != null)
                {
                    _speedUpPanels[i].SpeedUpClicked += _speedUpPanelSpeedUpActions[i];
                }
            }
        
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            // The closures are detached, so a disabled view forwards no clicks and the next enable
            // does not subscribe them twice.
            for (int i = 0; i < _speedUpPanels.Length; i++)
            {
                if (_speedUpPanelBuyActions[i] != null)
                {
                    _speedUpPanels[i].BuyClicked -= _speedUpPanelBuyActions[i];
                }

                if (_speedUpPanelSpeedUpActions[i] != null)
                {
                    _speedUpPanels[i].SpeedUpClicked -= _speedUpPanelSpeedUpActions[i];
                }
            }
            
            base.OnDisable();
        }

        void OnBuyClicked(SpeedUpTokenType type)
        {
            if (BuyClicked != null)
            {
                BuyClicked(type);
            }
        }

        void OnSpeedUpClicked(SpeedUpTokenType type)
        {
            if (SpeedUpClicked != null)
            {
                SpeedUpClicked(type);
            }
        }

        public void SetSpeedUpPanelCount(int count)
        {
            for (int i = 0; i < _speedUpPanels.Length; i++)
            {
                // For example, a count of 3 with 5 panels keeps panels 0 to 2 active and hides
                // panels 3 and 4.
                _speedUpPanels[i].gameObject.SetActive(i < count);
            }
        }
    }
}
