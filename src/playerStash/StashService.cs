/*
 * Answers queries over two sources without changing either: the configured stash packs in the
 * injected repository and the player's StashInventory. Lookups are linear scans, and where several
 * entries match, the last one in list order is returned. StashController uses it to find or
 * classify entries, and the inventory mediator uses it to build its display list.
 */
using System.Collections.Generic;
using jalnemex.core.repositories;
using jalnemex.strategy.currency;
using jalnemex.strategy.player;

namespace jalnemex.strategy.playerStash
{
    public class StashService
    {
        [Inject]
        public IComponentRepository<StashImmutableModel, StashType> StashImmutableDatas { get; set; }

        [Inject]
        public PlayerModel PlayerModel { get; set; }
        
        /// <summary>
        /// Returns whatever GetByOwner gives for the type; the conditional changes nothing.
        /// </summary>
        public StashImmutableModel GetStashDescription(StashType type)
        {
            StashImmutableModel stashImmutableModel = StashImmutableDatas.GetByOwner(type);
            return stashImmutableModel != null ? stashImmutableModel : null;
        }

        public List<StashImmutableModel> GetStashDescriptionsByCurrency(CurrencyType type)
        {
            List<StashImmutableModel> list = new List<StashImmutableModel>();
            
            foreach (StashImmutableModel stashImmutableModel in StashImmutableDatas.Items())
            {
                if (stashImmutableModel.Currency == type)
                {
                    list.Add(stashImmutableModel);
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the amount of the last entry of that type, or 0 when the player has none.
        /// </summary>
        public int GetStashAmount(StashType type)
        {
            int amount = 0;

            for (int i = 0; i < PlayerModel.StashInventory.Count; i++)
            {
                StashItem item = PlayerModel.StashInventory[i];
                if (item.Type == type)
                {
                    amount = item.Amount;
                }
            }

            return amount;
        }

        /// <summary>
        /// Entries with an amount of 0 or less do not count.
        /// </summary>
        public bool HasStashedItems(CurrencyType currencyType)
        {
            bool hasItem = false;
            
            for (int i = 0; i < PlayerModel.StashInventory.Count; i++)
            {
                StashItem item = PlayerModel.StashInventory[i];
                if (item.Currency == currencyType && item.Amount > 0)
                {
                    hasItem = true;
                    break;
                }
            }

            return hasItem;
        }

        /// <summary>
        /// Several Custom entries can coexist, differing by currency and value, so for
        /// StashType.Custom this yields only the last of them. Returns null when nothing matches.
        /// </summary>
        public StashItem GetStashItem(StashType type)
        {
            StashItem stashItem = null;

            for (int i = 0; i < PlayerModel.StashInventory.Count; i++)
            {
                StashItem item = PlayerModel.StashInventory[i];
                if (item.Type == type)
                {
                    stashItem = item;
                }
            }

            return stashItem;
        }
        
        /// <summary>
        /// Matches on currency and value together, which tells custom packs apart.
        /// </summary>
        public StashItem GetStashItem(CurrencyType currencyType, int value)
        {
            StashItem stashItem = null;

            for (int i = 0; i < PlayerModel.StashInventory.Count; i++)
            {
                StashItem item = PlayerModel.StashInventory[i];
                if (item.Currency == currencyType && item.Value == value)
                {
                    stashItem = item;
                }
            }

            return stashItem;
        }

        /// <summary>
        /// Falls back to Custom when no configured pack has this currency and value.
        /// </summary>
        public StashType GetStashType(CurrencyType currencyType, int value)
        {
            StashType type = StashType.Custom;
            
            foreach (StashImmutableModel stashImmutableModel in StashImmutableDatas.Items())
            {
                if (stashImmutableModel.Currency == currencyType && stashImmutableModel.Value == value)
                {
                    type = stashImmutableModel.Type;
                }
            }

            return type;
        }

        /// <summary>
        /// Custom entries with an amount of 0 are left out.
        /// </summary>
        public List<StashItem> GetCustomStashItemsByCurrency(CurrencyType currencyType)
        {
            List<StashItem> list = new List<StashItem>();
            
            for (int i = 0; i < PlayerModel.StashInventory.Count; i++)
            {
                StashItem item = PlayerModel.StashInventory[i];
                if (item.Type == StashType.Custom && item.Currency == currencyType && item.Amount != 0)
                {
                    list.Add(item);
                }
            }

            return list;
        }
    }
}
