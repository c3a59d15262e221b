/*
 * Applies stored enemy raids to the player when raid data exists. Execute loads the file, keeps
 * every entry in RaidQueue and passes each one to CheckRaid, which builds a battle log only for
 * raids whose time is already past. Each log counts a win if it was one and dispatches log, trophy
 * and currency-loss signals. After the loop, one log sets a shield from its damage and reports its
 * troop count. The raid screen is shown whenever at least one defence happened.
 */
using jalnemex.core.extensions;
using jalnemex.strategy.battleLog;
using jalnemex.strategy.battleLog.controller;
using jalnemex.strategy.currency;
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.league;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.shield;
using jalnemex.strategy.strings;
using LitJson;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using System.Collections.Generic;
using System;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.enemyRaid
{
    class LoadEnemyRaidCommand : Command 
    {
        [Inject] public ResourceLoaderService ResourceLoaderService { get; set; }
        [Inject] public EnemyRaidModel EnemyRaidModel { get; set; }
        [Inject] public StatisticsModel StatisticsModel { get; set; }
        [Inject] public CurrencySetModel CurrencySetModel { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public CreateDefenceLogSignal CreateDefenceLogSignal { get; set; }
        [Inject] public AddTrophiesSignal AddTrophiesSignal { get; set; }
        [Inject] public CurrencyReduceAmountSignal CurrencyReduceAmountSignal { get; set; }
        [Inject] public ShieldController ShieldController { get; set; }
        [Inject] public ShieldSetModel ShieldSetModel { get; set; }
        [Inject] public EnemyRaidOccuredSignal EnemyRaidOccuredSignal { get; set; }

        public override void Execute()
        {
            var content = ResourceLoaderService.LoadFile(ResourceType.EnemyRaids);

            // A missing or empty file means there are no raids, so nothing is changed, not even
            // the model.
            if (content == null || content.Length == 0)
                return;

            List<LogMutableModel> defences = new List<LogMutableModel>();
            EnemyRaids enemyRaids = JsonMapper.ToObject<EnemyRaids>(content);
            // RaidQueue keeps all entries, including raids still in the future; only past ones
            // produce logs below.
            EnemyRaidModel.RaidQueue = enemyRaids.defenses;
            foreach (EnemyRaidEntry raid in enemyRaids.defenses)
            {
                var result = CheckRaid(raid);
                if (result != null)
                {
                    if (result.Victory == true)
                    {
                        StatisticsModel.DefencesWon++;
                    }
                    defences.Add(result);
                    CreateDefenceLogSignal.Dispatch(result);
                    AddTrophiesSignal.Dispatch(result.LootTrophies);
                    foreach (var currency in result.LootResources)
                    {
                        CurrencyReduceAmountSignal.Dispatch(currency.Key, currency.Value);
                    }
                }
            }
            EnemyRaidModel.DefencesHappened = defences;

            if (defences.Count > 0)
            {
                // The shield and the troop-count notice use only the one log that GetLast returns,
                // so the other past raids give no shield.
                LogMutableModel lastDefenceHappened = defences.GetLast(null);
                if (lastDefenceHappened != null)
                {
                    SetShield(lastDefenceHappened.Damage, lastDefenceHappened.TimeOfBattle);
                    EnemyRaidOccuredSignal.Dispatch(lastDefenceHappened.GetTroopCount());
                }
                UIController.Show(UserInterfaceStateType.EnemyRaid);
            }
        }

        /// <summary>
        /// Returns null for raids that are not yet due. AttackTime is seconds after the 1970 epoch
        /// and is compared with UtcNow, so an entry 1000 seconds past now yields null until that
        /// moment.
        /// </summary>
        private LogMutableModel CheckRaid(EnemyRaidEntry defence)
        {
            DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            date = date.AddSeconds(defence.AttackTime);
            DateTime now = DateTime.UtcNow;

            if (date < now)
            {
                Dictionary<EntityType, LogTroopModel> attackerTroops = new Dictionary<EntityType, LogTroopModel>();
                foreach (var troop in defence.AttackerArmy)
                {
                    // Each entity type may appear only once in the army, because Dictionary.Add
                    // throws on a repeated key.
                    attackerTroops.Add(troop.EntityType, new LogTroopModel(troop.EntityType, troop.Level, troop.Count));
                }

                Dictionary<CurrencyType, int> lootResources = new Dictionary<CurrencyType, int>();
                var golldAmount = GetLootedAmount(defence, CurrencyType.Gold);
                var waterAmount = GetLootedAmount(defence, CurrencyType.Water);
                var starCount = GetStarCount(defence.Damage);
                lootResources.Add(CurrencyType.Gold, golldAmount);
                lootResources.Add(CurrencyType.Water, waterAmount);

                // The boolean after CupsDifference is true when CupsDifference is positive. Damage
                // is passed as given, and its star count comes from GetStarCount.
                var log = new LogMutableModel(defence.AttackerName, defence.AttackerClan, defence.AttackerRank,
                                defence.AttackerCups, defence.CupsDifference, defence.CupsDifference > 0,
                                starCount, defence.Damage, false, date, attackerTroops, lootResources);

                return log;
            }
            return null;
        }

        /// <summary>
        /// The Looted and Available fields are percentages. The loot is the player's current amount
        /// times both fractions, floored: 1000 gold with AvailableGold 50 and LootedGold 20 gives
        /// floor(1000 × 0.5 × 0.2) = 100.
        /// </summary>
        private int GetLootedAmount(EnemyRaidEntry entry, CurrencyType currencyType)
        {
            float lootAmount = currencyType == CurrencyType.Gold ? entry.LootedGold : entry.LootedWater;
            lootAmount /= 100;
            float currencyAvailable = currencyType == CurrencyType.Gold ? entry.AvailableGold : entry.AvailableWater;
            currencyAvailable /= 100;
            return Mathf.FloorToInt(CurrencySetModel.GetCurrencyAmount(currencyType) * (currencyAvailable * lootAmount));
        }

        private void SetShield(float damage, DateTime attackTime)
        {
            ShieldType shieldType = GetShieldType(damage);
            if (shieldType == ShieldType.None)
                return;

            ShieldImmutableModel shieldDescription = ShieldSetModel.GetShieldDescriptionByType(shieldType);

            // Hours since the attack are subtracted from the shield length. A 14-hour shield for
            // an attack 3 hours ago adds 11 hours, and an attack older than the shield yields a
            // negative value.
            var timeGone = (DateTime.UtcNow - attackTime).TotalHours;
            var remainingTime = shieldDescription.DurationInHours - timeGone;
            ShieldController.AddShieldTime((float)remainingTime);
        }

        /// <summary>
        /// Maps damage to a tier. 25 or less gives None, above 25 to under 50 TenHour, 50 to under
        /// 75 FourteenHour, 75 to under 90 SixteenHour, and 90 and up TwentyHour. The ranges don't
        /// overlap, so only one branch assigns.
        /// </summary>
        private ShieldType GetShieldType(float damage)
        {
            ShieldType shieldType = ShieldType.None;
            if (damage > 25 && damage < 50)
            {
                shieldType = ShieldType.TenHour;
            }
            if (damage >= 50 && damage < 75)
            {
                shieldType = ShieldType.FourteenHour;
            }
            if (damage >= 75 && damage < 90)
            {
                shieldType = ShieldType.SixteenHour;
            }
            if (damage >= 90)
            {
                shieldType = ShieldType.TwentyHour;
            }
            return shieldType;
        }

        /// <summary>
        /// Damage below 30 gives 0 stars. Otherwise stars are 5% of damage, rounded up below 4 and
        /// truncated from 4 on: 30 gives 1.5 → 2, 79 gives 3.95 → 4, 90 gives 4.5 → 4, and 100
        /// gives 5.
        /// </summary>
        private int GetStarCount(float damage)
        {
            float starAmount = 0.0f;
            if (damage >= 30)
            {
                starAmount = damage * 5 / 100;
            }
            else
            {
                return (int)starAmount;
            }
            if (starAmount < 4)
                return Mathf.CeilToInt(starAmount);
            else
                return (int)starAmount;
        }
    }

    public class LoadEnemyRaidSignal : Signal { }
}
