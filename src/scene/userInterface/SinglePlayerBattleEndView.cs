using System.Collections.Generic;
using jalnemex.core.extensions;
using jalnemex.strategy.currency;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// End-of-battle summary of a single-player attack: victory or defeat, damage, stars, whether
    /// the headquarters fell, the loot won and the troops spent.
    /// </summary>
    public class SinglePlayerBattleEndView : SoundView
    {
        [Header("Result")]
        [SerializeField] GameObject VictoryObject;
        [SerializeField] GameObject DefeatObject;
        [SerializeField] TextMeshProUGUI DamagePercentText;
        [SerializeField] Animator StarsAnimator;
        [SerializeField] GameObject HeadquartersDestroyedObject;

        [Header("Loot")]
        [SerializeField] TextMeshProUGUI GoldText;
        [SerializeField] TextMeshProUGUI WaterText;

        [Header("Troops")]
        [SerializeField] SmallTroopPanel[] ExpendedTroopPanels = new SmallTroopPanel[0];

        [Header("Buttons")]
        [SerializeField] public Button ReturnButton;

        /// <summary>
        /// The damage is a fraction: 0.456 shows as "45%", floored. Currencies missing from the
        /// earned resources show 0.
        /// </summary>
        public void Initialize(bool victory, float destroyedBuildingPercentage, int stars, bool headquartersDestroyed, Dictionary<CurrencyType, int> earnedResources)
        {
            VictoryObject.SetActive(victory);
            DefeatObject.SetActive(!victory);
            DamagePercentText.text = string.Format("{0}%", Mathf.Floor(destroyedBuildingPercentage * 100));
            // Expects animator states named "Star0" to "Star3".
            StarsAnimator.Play("Star" + stars);
            HeadquartersDestroyedObject.SetActive(headquartersDestroyed);
            GoldText.text = earnedResources.TryGet(CurrencyType.Gold, 0).ToSpaceString();
            WaterText.text = earnedResources.TryGet(CurrencyType.Water, 0).ToSpaceString();
        }

        /// <summary>
        /// One panel a troop type, in order; panels beyond the list are hidden and entries beyond
        /// the panels are dropped. The entries are read at once, not kept.
        /// </summary>
        public void SetExpendedTroops(IList<ExpendedUnitViewData> expendedUnits)
        {
            for (int i = 0; i < ExpendedTroopPanels.Length; i++)
            {
                SmallTroopPanel panel = ExpendedTroopPanels[i];
                bool used = i < expendedUnits.Count;
                panel.gameObject.SetActive(used);
                if (!used)
                {
                    continue;
                }

                ExpendedUnitViewData data = expendedUnits[i];
                panel.SetTroopImage(data.TroopIcon);
                panel.SetTroopCount(data.Count);
                panel.SetTroopLevel(data.Level);
                panel.SetRemoveButtonActive(false);
            }
        }
    }
}
