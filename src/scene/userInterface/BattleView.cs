using System;
using System.Collections.Generic;
using jalnemex.core.extensions;
using jalnemex.strategy.currency;
using jalnemex.strategy.scene.battlesite;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Overlay view for a multiplayer battle: the opponent, the loot left in the base, the trophies
    /// at stake, damage, the preparation and battle timers, and the search-next, cancel and end
    /// buttons.
    /// </summary>
    public class BattleView : strange.extensions.mediation.impl.View
    {
        [Header("Opponent")]
        [SerializeField] TextMeshProUGUI OpponentNameText;
        [SerializeField] Image PlayerBadgeImage;
        [SerializeField] TextMeshProUGUI VictoryCupText;
        [SerializeField] TextMeshProUGUI DefeatCupText;

        [Header("Available Loot")]
        [SerializeField] TextMeshProUGUI GoldText;
        [SerializeField] TextMeshProUGUI WaterText;
        Dictionary<CurrencyType, TextMeshProUGUI> remainingLootTexts;

        [Header("Buttons")]
        [SerializeField] public Button EndBattleButton;
        [SerializeField] public TextMeshProUGUI EndBattleText;
        [SerializeField] public Button CancelBattleButton;
        [SerializeField] public Button SearchNextButton;
        [SerializeField] public TextMeshProUGUI SearchNextCostText;
        [SerializeField] public Image SearchNextCurrencyImage;
        [SerializeField] public Button CancelLoadingButton;

        [Header("Timer")]
        [SerializeField] public TextMeshProUGUI TimerText;

        [Header("Hint Text")]
        [SerializeField] public GameObject HintObject;

        [Header("Damage")]
        [SerializeField] public GameObject DamageContent;
        [SerializeField] public TextMeshProUGUI DamagePercentText;

        /// <summary>
        /// Raised once when the preparation or the battle timer reaches zero.
        /// </summary>
        public event Action TimerRanOut;

        /// <summary>
        /// Seconds of each phase; the timer restarts from them when the phase is entered.
        /// </summary>
        public int MaxBattleTime { get; set; }
        public int MaxPreparationTime { get; set; }

        private float _timeLeft;
        private bool _timerRunning;

        public void Initialize(BattleModel battleModel)
        {
            OpponentNameText.text = battleModel.Name;
            // Only gold and water are mapped; other currency types are ignored by SetRemainingLoot.
            remainingLootTexts = new Dictionary<CurrencyType, TextMeshProUGUI>()
            {
                { CurrencyType.Gold, GoldText },
                { CurrencyType.Water, WaterText }
            };
            SetOverallDamage(0);
        }

        public void SetSearchNextMatchCost(int cost, Sprite currencyIcon)
        {
            SearchNextCostText.text = cost.ToSpaceString();
            SearchNextCurrencyImage.sprite = currencyIcon;
        }

        public void SetVictoryCupValue(int cups)
        {
            VictoryCupText.text = cups.ToString();
        }

        public void SetDefeatCupValue(int cups)
        {
            DefeatCupText.text = cups.ToString();
        }

        public void SetPlayerBadge(string iconPath)
        {
            PlayerBadgeImage.sprite = Resources.Load<Sprite>(iconPath);
        }

        /// <summary>
        /// Cancel-loading shows while loading, search-next and cancel during preparation, end during
        /// the battle. Entering preparation or battle restarts the timer from that phase's maximum;
        /// any other state stops it. baseHoldsMatchPrice (whether the opponent's base holds at least
        /// the match price) is not shown by this view.
        /// </summary>
        public void UpdateState(BattleSiteStateType state, bool baseHoldsMatchPrice)
        {
            CancelLoadingButton.gameObject.SetActive(state == BattleSiteStateType.Loading);
            SearchNextButton.gameObject.SetActive(state == BattleSiteStateType.Preparation);
            CancelBattleButton.gameObject.SetActive(state == BattleSiteStateType.Preparation);
            EndBattleButton.gameObject.SetActive(state == BattleSiteStateType.Battle);
            if (DamageContent != null)
            {
                DamageContent.SetActive(state == BattleSiteStateType.Battle);
            }

            switch (state)
            {
                case BattleSiteStateType.Preparation:
                    StartTimer(MaxPreparationTime);
                    break;
                case BattleSiteStateType.Battle:
                    StartTimer(MaxBattleTime);
                    break;
                default:
                    _timerRunning = false;
                    break;
            }
        }

        internal void SetOverallDamage(float destroyedBuildingPercentage)
        {
            if (DamagePercentText != null)
            {
                // The input is a fraction: 0.456 becomes "45%", floored rather than rounded.
                DamagePercentText.text = string.Format("{0}%", Mathf.Floor(destroyedBuildingPercentage * 100));
            }
        }

        internal void SetEndButtonText(string text)
        {
            EndBattleText.text = text;
        }

        internal void SetRemainingLoot(int remainingLoot, CurrencyType currencyType)
        {
            // Nothing happens before Initialize has built the map, and a null text field is skipped.
            if (remainingLootTexts != null && remainingLootTexts.ContainsKey(currencyType) && remainingLootTexts[currencyType] != null)
            {
                remainingLootTexts[currencyType].text = remainingLoot.ToSpaceString();
            }
        }

        internal void SetHintVisibility(bool isVisible)
        {
            HintObject.SetActive(isVisible);
        }

        private void StartTimer(int seconds)
        {
            _timeLeft = seconds;
            _timerRunning = true;
            ShowTime();
        }

        private void Update()
        {
            if (!_timerRunning)
            {
                return;
            }

            _timeLeft -= Time.deltaTime;
            if (_timeLeft <= 0)
            {
                _timeLeft = 0;
                _timerRunning = false;
                ShowTime();
                TimerRanOut?.Invoke();
                return;
            }

            ShowTime();
        }

        /// <summary>
        /// Minutes and seconds, rounded up: 75.2 seconds left shows "1:16".
        /// </summary>
        private void ShowTime()
        {
            if (TimerText == null)
            {
                return;
            }

            int seconds = Mathf.CeilToInt(_timeLeft);
            TimerText.text = string.Format("{0}:{1:D2}", seconds / 60, seconds % 60);
        }
    }
}
