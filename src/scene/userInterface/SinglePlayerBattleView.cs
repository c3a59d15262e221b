/*
 * Displays the single-player battle HUD: the level name, remaining gold and water, damage
 * percentage, a star animation, a hint, and the end and cancel buttons. The battle state decides
 * which buttons and the damage panel are visible. Initialize must run before SetRemainingLoot,
 * because the currency-to-text lookup is created there.
 */
using jalnemex.core.extensions;
using jalnemex.strategy.currency;
using jalnemex.strategy.scene.battlesite;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class SinglePlayerBattleView : strange.extensions.mediation.impl.View
    {
        [Header("Available Loot")]
        [SerializeField] TextMeshProUGUI LevelNameText;
        [SerializeField] TextMeshProUGUI GoldText;
        [SerializeField] TextMeshProUGUI WaterText;
        Dictionary<CurrencyType, TextMeshProUGUI> remainingLootTexts;
        
        [Header("Buttons")]
        [SerializeField] public Button EndBattleButton;
        [SerializeField] public TextMeshProUGUI EndBattleText;
        [SerializeField] public Button CancelBattleButton;
        
        [Header("Hint Text")]
        [SerializeField] public GameObject HintObject;
        
        [Header("Damage")]
        [SerializeField] public GameObject DamageContent;
        [SerializeField] public TextMeshProUGUI DamagePercentText;
        [SerializeField] public Animator StarsAnimator;
        [SerializeField] public TextMeshProUGUI DestroyedText;

        /// <summary>
        /// The name and loot texts are set only when loot is not null. The lookup and the zeroed
        /// damage and stars are set in every case.
        /// </summary>
        public void Initialize(string name, Dictionary<CurrencyType, int> loot)
        {
            if (loot != null)
            {
                LevelNameText.text = name;
                GoldText.text = loot.TryGet(CurrencyType.Gold, 0).ToSpaceString();
                WaterText.text = loot.TryGet(CurrencyType.Water, 0).ToSpaceString();                
            }
            remainingLootTexts = new Dictionary<CurrencyType, TextMeshProUGUI>()
            {
                { CurrencyType.Gold, GoldText },
                { CurrencyType.Water, WaterText }
            };
            SetOverallDamage(0);
            SetStars(0);
        }

        /// <summary>
        /// Cancel is visible only in Preparation. End and the damage panel are visible only in
        /// Battle.
        /// </summary>
        public void UpdateState(BattleSiteStateType state)
        {
            CancelBattleButton.gameObject.SetActive(state == BattleSiteStateType.Preparation);
            EndBattleButton.gameObject.SetActive(state == BattleSiteStateType.Battle);
            if (DamageContent != null)
            {
                DamageContent.SetActive(state == BattleSiteStateType.Battle);
            }
        }

        /// <summary>
        /// Takes a fraction and shows a floored percentage. For example, 0.456 displays "45%".
        /// </summary>
        internal void SetOverallDamage(float destroyedBuildingPercentage)
        {
            if (DamagePercentText != null)
            {
                DamagePercentText.text = string.Format("{0}%", Mathf.Floor(destroyedBuildingPercentage * 100));
            }
        }

        internal void SetEndButtonText(string text)
        {
            EndBattleText.text = text;
        }

        /// <summary>
        /// Ignores currencies outside Gold and Water, and any text slot that is not assigned.
        /// </summary>
        internal void SetRemainingLoot(int remainingLoot, CurrencyType currencyType)
        {
            if (remainingLootTexts.ContainsKey(currencyType) && remainingLootTexts[currencyType] != null)
            {
                remainingLootTexts[currencyType].text = remainingLoot.ToSpaceString();
            }
        }

        /// <summary>
        /// Plays the animator state named "Star" plus the count, for example "Star2", and clears
        /// the destroyed text.
        /// </summary>
        internal void SetStars(int starCount)
        {
            StarsAnimator.Play("Star" + starCount);
            DestroyedText.text = System.String.Empty;
        }

        internal void SetHintVisibility(bool isVisible)
        {
            HintObject.SetActive(isVisible);
        }

        internal void SetVictorious(bool isVictorious)
        {}

        /// <summary>
        /// Stops any coroutines running on this view before the base disable logic.
        /// </summary>
        protected override void OnDisable()
        {
            StopAllCoroutines();
            base.OnDisable();
        }
    }
}
