/*
 * Fills one raid log row's text fields from a RaidViewData.
 */
using jalnemex.core.ui;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    using TMPro;

    public class RaidLogPanel : MonoBehaviour
    {
        [SerializeField] public TextMeshProUGUI Name;
        [SerializeField] public TextMeshProUGUI Rank;
        [SerializeField] public TextMeshProUGUI TimeAgo;
        [SerializeField] public TextMeshProUGUI LootTrophies;
        [SerializeField] public TextMeshProUGUI LootGold;
        [SerializeField] public TextMeshProUGUI LootWater;
        [SerializeField] public TextMeshProUGUI Destruction;

        public void Setup(RaidViewData data)
        {
            Name.TrySetText(data.Name);
            Rank.TrySetText(data.Rank.ToString());
            TimeAgo.TrySetText(data.TimeAgo);
            // Gold and water are shown as losses, so each value gets a leading minus sign.
            LootGold.TrySetText($"-{data.LootGold.ToSpaceString()}");
            LootWater.TrySetText($"-{data.LootWater.ToSpaceString()}");
            // Destruction gets a percent suffix, so 45 shows as "45%".
            Destruction.TrySetText($"{data.Destruction}%");
            LootTrophies.TrySetText(data.LootTrophies.ToSpaceString());
        }
    }
}
