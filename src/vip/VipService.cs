/*
 * Keeps the player's VIP state in an injected, shared VipStatusModel, loads and saves it as JSON
 * through the resource loader and saver, and turns read-only table repositories into the numbers
 * the game uses. Getters read whatever Load last copied into the model; Load falls back to a
 * default status and saves it at once when nothing is stored. Level, points and streak lookups
 * scan the level and day tables, and the Reduced/Increased helpers apply the current level's
 * percentage bonuses, mostly only while the subscription end time lies in the future.
 * VipStatusModelSerializer converts the model to and from JSON.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.serialization.universal;
using jalnemex.core.extensions;
using jalnemex.core.persistance;
using jalnemex.core.repositories;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using LitJson;
using UnityEngine;

namespace jalnemex.strategy.vip
{
    public class VipService
    {
        /// <summary>
        /// Bonus types that lower a value rather than raise it; the info mediator shows these with
        /// a minus sign instead of a plus.
        /// </summary>
        public List<VipBonusType> NegativeBonuses = new List<VipBonusType>
        {
            VipBonusType.BuildingCosts,
            VipBonusType.ConstructionTime,
            VipBonusType.TrainingTime
        };

        #region Injected Dependnencies

        [Inject]
        public VipStatusModel VipStatusModel { get; set; }

        [Inject]
        public IReadOnlyRepository<VipLevelImmutableModel> VipLevelImmutableModels { get; set; }

        [Inject]
        public IReadOnlyRepository<VipDayPointsImmutableModel> VipDayPointsImmutableModels { get; set; }

        [Inject]
        public IReadOnlyRepository<VipPointsInfoImmutableModel> VipPointsInfoImmutableModels { get; set; }

        [Inject]
        public IReadOnlyRepository<VipSubscriptionInfoImmutableModel> VipSubscriptionInfoImmutableModels { get; set; }

        [Inject]
        public IReadOnlyRepository<VipLevelBonusImmutableModel> VipLevelBonusImmutableModels { get; set; }

        [Inject]
        public ResourceSaverService ResourceSaverService { get; set; }

        [Inject]
        public missions.Quests Quests { get; set; }

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public GameConfigs GameConfigs { get; set; }

        #endregion

        /// <summary>
        /// Reads the saved status; when that text is null or empty it parses the default status
        /// file instead, stamps LastDailyBonusAwardTime with the current local time and marks the
        /// result for saving, so the fallback is written once and the next Load finds a stored
        /// file.
        /// </summary>
        public void Load()
        {
            var loadedFileText = ResourceLoaderService.LoadFile(ResourceType.VipStatusModel);

            var loadedModel = false;
            VipStatusModel status;

            if (!loadedFileText.IsNullOrEmpty())
            {
                status = ParseFromText(loadedFileText);
            }
            else
            {
                loadedFileText = ResourceLoaderService.LoadFile(ResourceType.VipDefaultStatus);
                status = ParseFromText(loadedFileText);

                status.LastDailyBonusAwardTime = DateTime.Now;
                loadedModel = true;
            }

            // Fields are copied into the injected instance rather than replacing it, so every
            // holder of that shared model sees the loaded values. CachedDailyPoints and
            // VipPurchaseActive keep their current values, since the serializer neither writes nor
            // reads them.
            VipStatusModel.Level = status.Level;
            VipStatusModel.CurrentPoints = status.CurrentPoints;
            VipStatusModel.DayStreak = status.DayStreak;
            VipStatusModel.SubscriptionEndTime = status.SubscriptionEndTime;
            VipStatusModel.SubscriptionInventory = status.SubscriptionInventory;
            VipStatusModel.PointInventory = status.PointInventory;
            VipStatusModel.LastDailyBonusAwardTime = status.LastDailyBonusAwardTime;
            // Active is a snapshot taken at load time; IsVipSubscriptionActive compares against
            // the clock on each call instead.
            VipStatusModel.Active = status.SubscriptionEndTime > DateTime.Now;

            if (loadedModel)
            {
                Save();
            }
        }

        /// <summary>
        /// Returns null for null or empty text; otherwise parses it with LitJson and hands the tree
        /// to VipStatusModelSerializer.
        /// </summary>
        public VipStatusModel ParseFromText(string loadedFileText)
        {
            VipStatusModel status = null;

            if (!loadedFileText.IsNullOrEmpty())
            {
                var jsonData = JsonMapper.ToObject(loadedFileText);
                var vipStatusSerializer = new VipStatusModelSerializer();
                status = vipStatusSerializer.Deserialize(jsonData);
            }

            return status;
        }

        /// <summary>
        /// Writes the whole shared model as one JSON string under the VipStatusModel resource type,
        /// the same key Load reads first.
        /// </summary>
        public void Save()
        {
            var vipStatusSerializer = new VipStatusModelSerializer();
            ResourceSaverService.SaverFileString(ResourceType.VipStatusModel,
                vipStatusSerializer.Serialize(VipStatusModel));
        }

        /// <summary>
        /// Resets the shared model in place to level 1 with no points, streak, inventory or
        /// subscription; it does not save, so the reset persists only after Save. Active is left
        /// untouched.
        /// </summary>
        public void ClearStatusModel()
        {
            VipStatusModel.SubscriptionInventory.Clear();
            VipStatusModel.PointInventory.Clear();
            VipStatusModel.SubscriptionEndTime = DateTime.MinValue;
            VipStatusModel.LastDailyBonusAwardTime = DateTime.MinValue;
            VipStatusModel.CurrentPoints = 0;
            VipStatusModel.Level = 1;
            VipStatusModel.DayStreak = 0;
            VipStatusModel.CachedDailyPoints = 0;
        }

        public int GetCachedDailyPoints()
        {
            return VipStatusModel.CachedDailyPoints;
        }

        public bool IsVipPointPurchaseActive()
        {
            return VipStatusModel.VipPurchaseActive;
        }

        public int GetVipLevel()
        {
            return VipStatusModel.Level;
        }

        /// <summary>
        /// Vip1 costs 0 while the quest state grants a free subscription; every other type, and
        /// Vip1 otherwise, uses the Price from the subscription table.
        /// </summary>
        public int GetSubscriptionPrice(VipSubscriptionType type)
        {
            var vipSubscriptionInfo = GetSubscriptionInfoDescription(type);
            return Quests.NeedState.FreeVipSubscription && type == VipSubscriptionType.Vip1
                ? 0
                : vipSubscriptionInfo.Price;
        }

        /// <summary>
        /// Starts from the builder config's free-finish seconds and, only while the subscription is
        /// active and the current level lists FreeFinishSeconds, replaces that value with the bonus
        /// instead of adding to it. Example: config 300 and a level bonus of 600 give 600.
        /// </summary>
        public float GetFreeFinishSeconds()
        {
            var builderSettingConfig = GameConfigs.GetValue<BuilderSettingConfig>(null);
            var finishSeconds = builderSettingConfig.FreeFinishSeconds;

            var bonusDictionary = GetCurrentVipLevelBonuses();
            if (IsVipSubscriptionActive() && bonusDictionary.ContainsKey(VipBonusType.FreeFinishSeconds))
                finishSeconds = bonusDictionary[VipBonusType.FreeFinishSeconds];

            return finishSeconds;
        }

        /// <summary>
        /// Returns the number of level rows, which equals the highest level only if the rows are
        /// numbered 1 to n.
        /// </summary>
        public int GetMaxVipLevel()
        {
            return VipLevelImmutableModels.Count();
        }

        public int GetTotalPoints()
        {
            return VipStatusModel.CurrentPoints;
        }

        public int GetStreak()
        {
            return VipStatusModel.DayStreak;
        }

        /// <summary>
        /// True only while the stored end time lies strictly after the current local time;
        /// DateTime.MinValue, set by ClearStatusModel, always gives false.
        /// </summary>
        public bool IsVipSubscriptionActive()
        {
            return VipStatusModel.SubscriptionEndTime > DateTime.Now;
        }

        /// <summary>
        /// Negative once the subscription has ended.
        /// </summary>
        public TimeSpan GetVipTimespanLeft()
        {
            return VipStatusModel.SubscriptionEndTime.Subtract(DateTime.Now);
        }

        public DateTime GetLastDailyBonusAwardTime()
        {
            return VipStatusModel.LastDailyBonusAwardTime;
        }

        public DateTime GetSubscriptionEndTime()
        {
            return VipStatusModel.SubscriptionEndTime;
        }

        /// <summary>
        /// Walks the whole day table and keeps the award of the last row whose Day is at or below
        /// the given day, so rows need ascending Day order. Example: rows Day 1→10, 3→20, 7→50 give
        /// 20 for day 5 and 50 for day 30; a day below the first row gives 0.
        /// </summary>
        public int GetDayPointsAmount(int day)
        {
            var amount = 0;
            for (var i = 0; i < VipDayPointsImmutableModels.Count(); i++)
            {
                var dayPointsImmutableModel = VipDayPointsImmutableModels[i];

                if (day >= dayPointsImmutableModel.Day)
                    amount = dayPointsImmutableModel.AwardPoints;
            }

            return amount;
        }

        /// <summary>
        /// Same scan over the level table: the Points of the last row whose Level is at or below
        /// the given level, or 0 when none is.
        /// </summary>
        public int GetPointsNeededForLevel(int level)
        {
            var points = 0;
            for (var i = 0; i < VipLevelImmutableModels.Count(); i++)
            {
                var vipLevelImmutableModel = VipLevelImmutableModels[i];

                if (level >= vipLevelImmutableModel.Level)
                    points = vipLevelImmutableModel.Points;
            }

            return points;
        }

        /// <summary>
        /// Inverse lookup: the Level of the last row whose point threshold is reached, defaulting
        /// to 1. Example: thresholds 0, 100, 300 for levels 1 to 3 give level 2 for 250 points.
        /// </summary>
        public int GetVipLevel(int points)
        {
            var level = 1;
            for (var i = 0; i < VipLevelImmutableModels.Count(); i++)
            {
                var vipLevelImmutableModel = VipLevelImmutableModels[i];

                if (points >= vipLevelImmutableModel.Points)
                    level = vipLevelImmutableModel.Level;
            }

            return level;
        }

        /// <summary>
        /// Points the next day of the streak would award, looked up for the current DayStreak plus
        /// one.
        /// </summary>
        public int GetNextStreakPointsAmount()
        {
            return GetDayPointsAmount(VipStatusModel.DayStreak + 1);
        }

        /// <summary>
        /// A fresh list is built on each call; its order sets the indexes returned by the index
        /// methods below, which give -1 for a type not listed.
        /// </summary>
        public List<VipSubscriptionType> GetSubscriptionTypeOrder()
        {
            return new List<VipSubscriptionType>
            {
                VipSubscriptionType.Vip1,
                VipSubscriptionType.Vip2,
                VipSubscriptionType.Vip3,
                VipSubscriptionType.Vip4,
                VipSubscriptionType.Vip5
            };
        }

        public List<VipPointType> GetVipPointTypeOrder()
        {
            return new List<VipPointType>
            {
                VipPointType.VipPoint1,
                VipPointType.VipPoint2,
                VipPointType.VipPoint3,
                VipPointType.VipPoint4,
                VipPointType.VipPoint5,
                VipPointType.VipPoint6,
                VipPointType.VipPoint7,
                VipPointType.VipPoint8
            };
        }

        public int GetVipSubscriptionTypeIndex(VipSubscriptionType type)
        {
            return GetSubscriptionTypeOrder().IndexOf(type);
        }

        public int GetVipPointTypeIndex(VipPointType type)
        {
            return GetVipPointTypeOrder().IndexOf(type);
        }

        /// <summary>
        /// Linear search returning the first table row for the type, or null when none matches.
        /// </summary>
        public VipSubscriptionInfoImmutableModel GetSubscriptionInfoDescription(VipSubscriptionType type)
        {
            VipSubscriptionInfoImmutableModel subscriptionInfo = null;
            for (var i = 0; i < VipSubscriptionInfoImmutableModels.Count(); i++)
            {
                var vipImmutableModel = VipSubscriptionInfoImmutableModels[i];

                if (type == vipImmutableModel.VipSubscriptionType)
                {
                    subscriptionInfo = vipImmutableModel;
                    break;
                }
            }

            return subscriptionInfo;
        }

        public VipPointsInfoImmutableModel GetVipPointsInfoDescription(VipPointType type)
        {
            VipPointsInfoImmutableModel pointsInfo = null;
            for (var i = 0; i < VipPointsInfoImmutableModels.Count(); i++)
            {
                var vipImmutableModel = VipPointsInfoImmutableModels[i];

                if (type == vipImmutableModel.VipPointType)
                {
                    pointsInfo = vipImmutableModel;
                    break;
                }
            }

            return pointsInfo;
        }

        /// <summary>
        /// Missing inventory entries read as 0 instead of throwing.
        /// </summary>
        public int GetSubscriptionInventoryAmount(VipSubscriptionType type)
        {
            return VipStatusModel.SubscriptionInventory.ContainsKey(type)
                ? VipStatusModel.SubscriptionInventory[type]
                : 0;
        }

        public int GetVipPointInventoryAmount(VipPointType type)
        {
            return VipStatusModel.PointInventory.ContainsKey(type) ? VipStatusModel.PointInventory[type] : 0;
        }

        /// <summary>
        /// Returns the Bonuses of the first bonus row whose Level matches, or a new empty
        /// dictionary when the level has no row; values are used as percentages, except
        /// FreeFinishSeconds, which is used as seconds.
        /// </summary>
        public Dictionary<VipBonusType, int> GetVipLevelBonuses(int level)
        {
            var bonuses = new Dictionary<VipBonusType, int>();
            for (var i = 0; i < VipLevelBonusImmutableModels.Count(); i++)
            {
                var model = VipLevelBonusImmutableModels[i];

                if (level == model.Level)
                {
                    bonuses = model.Bonuses;
                    break;
                }
            }

            return bonuses;
        }

        /// <summary>
        /// Maps each bonus type of the given level to the building entity types it changes;
        /// BoostEnhance and any other unlisted type add nothing. Set membership uses
        /// EntityTypeEqualityComparer.
        /// </summary>
        public HashSet<EntityType> GetAffectedEntityTypes(int vipLevel)
        {
            var types = new HashSet<EntityType>(EntityTypeEqualityComparer.Default);

            var bonusDictionary = GetVipLevelBonuses(vipLevel);
            foreach (var bonus in bonusDictionary)
            {
                switch (bonus.Key)
                {
                    // All three builder-related bonuses map to the builders dock.
                    case VipBonusType.ConstructionTime:
                    case VipBonusType.BuildingCosts:
                    case VipBonusType.FreeFinishSeconds:
                        if (!types.Contains(EntityType.BuildersDock))
                            types.Add(EntityType.BuildersDock);
                        break;
                    // Storage capacity touches both water and gold storage.
                    case VipBonusType.StorageCapacity:
                        if (!types.Contains(EntityType.WaterStorage))
                            types.Add(EntityType.WaterStorage);
                        if (!types.Contains(EntityType.GoldStorage))
                            types.Add(EntityType.GoldStorage);
                        break;
                    case VipBonusType.TrainingTime:
                        if (!types.Contains(EntityType.TrainingCenter))
                            types.Add(EntityType.TrainingCenter);
                        break;
                    case VipBonusType.ResourceWater:
                        if (!types.Contains(EntityType.WaterPump))
                            types.Add(EntityType.WaterPump);
                        break;
                    case VipBonusType.ResourceGold:
                        if (!types.Contains(EntityType.GoldMine))
                            types.Add(EntityType.GoldMine);
                        break;
                }
            }

            return types;
        }

        public HashSet<EntityType> GetAffectedEntityTypes()
        {
            return GetAffectedEntityTypes(GetVipLevel());
        }

        public Dictionary<VipBonusType, int> GetCurrentVipLevelBonuses()
        {
            return GetVipLevelBonuses(GetVipLevel());
        }

        /// <summary>
        /// Applies the current level's BuildingCosts percentage and floors the result;
        /// byPassSubscription lets the reduction apply without an active subscription. Example:
        /// cost 999 with a bonus of 10 gives floor(899.1) = 899.
        /// </summary>
        public int GetReducedBuildingCost(int cost, bool byPassSubscription = false)
        {
            if (IsVipSubscriptionActive() || byPassSubscription)
            {
                if (GetCurrentVipLevelBonuses().ContainsKey(VipBonusType.BuildingCosts))
                {
                    var reduceBy = GetCurrentVipLevelBonuses()[VipBonusType.BuildingCosts] / 100f;
                    cost = Mathf.FloorToInt(cost * (1f - reduceBy));
                }
            }

            return cost;
        }

        /// <summary>
        /// Scales the time by the ConstructionTime percentage without rounding, so fractional
        /// seconds survive. Example: 120 with 25 gives 90.
        /// </summary>
        public float GetReducedConstructionTime(float time)
        {
            if (IsVipSubscriptionActive() &&
                GetCurrentVipLevelBonuses().ContainsKey(VipBonusType.ConstructionTime))
            {
                var reduceBy = GetCurrentVipLevelBonuses()[VipBonusType.ConstructionTime] / 100f;
                time *= 1f - reduceBy;
            }

            return time;
        }

        /// <summary>
        /// Raises capacity by the StorageCapacity percentage and rounds up. Example: 1005 with 10
        /// gives ceil(1105.5) = 1106.
        /// </summary>
        public int GetIncreasedStorageCapacity(int capacity)
        {
            if (IsVipSubscriptionActive() && GetCurrentVipLevelBonuses().ContainsKey(VipBonusType.StorageCapacity))
            {
                var increaseBy = GetCurrentVipLevelBonuses()[VipBonusType.StorageCapacity] / 100f;
                capacity = Mathf.CeilToInt(capacity * (1f + increaseBy));
            }

            return capacity;
        }

        /// <summary>
        /// Floors the reduced time, and the final cast truncates even when no bonus applies, so the
        /// result is whole seconds either way. Example: 90 with 25 gives floor(67.5) = 67; 95.7
        /// without a bonus gives 95.
        /// </summary>
        public int GetReducedTrainingTime(float time)
        {
            if (IsVipSubscriptionActive() && GetCurrentVipLevelBonuses().ContainsKey(VipBonusType.TrainingTime))
            {
                var reduceBy = GetCurrentVipLevelBonuses()[VipBonusType.TrainingTime] / 100f;
                time = Mathf.FloorToInt(time * (1f - reduceBy));
            }

            return (int) time;
        }

        /// <summary>
        /// Picks ResourceWater or ResourceGold from the currency; any other currency maps to None,
        /// which gets a bonus only if a level row lists None. The result is rounded to a whole
        /// number with Math.Round's default to-even rule. Example: 10 with 25 gives 12.5, rounded
        /// to 12; 100 with 25 gives 125.
        /// </summary>
        public float GetIncreasedProductionRate(float productionRate, CurrencyType currencyType,
            bool byPassSubscription = false)
        {
            var vipBonusType = VipBonusType.None;
            if (currencyType == CurrencyType.Water)
                vipBonusType = VipBonusType.ResourceWater;
            else if (currencyType == CurrencyType.Gold)
                vipBonusType = VipBonusType.ResourceGold;

            var vipLevel = GetVipLevel();
            if (IsVipSubscriptionActive() || byPassSubscription)
            {
                if (GetVipLevelBonuses(vipLevel).ContainsKey(vipBonusType))
                {
                    var increaseBy = GetVipLevelBonuses(vipLevel)[vipBonusType] / 100f;
                    productionRate = (float)Math.Round(productionRate * (1f + increaseBy), 0);
                }
            }

            return productionRate;
        }

        /// <summary>
        /// Raises a boost multiplier by the BoostEnhance percentage, rounded to two decimals.
        /// Example: 1.5 with 10 gives 1.65.
        /// </summary>
        public float GetIncreasedBoostRate(float multiplier, bool byPassSubscription = false)
        {
            if (IsVipSubscriptionActive() || byPassSubscription)
            {
                if (GetCurrentVipLevelBonuses().ContainsKey(VipBonusType.BoostEnhance))
                {
                    var increaseBy = GetCurrentVipLevelBonuses()[VipBonusType.BoostEnhance] / 100f;
                    multiplier = (float)Math.Round(multiplier * (1f + increaseBy), 2);
                }
            }

            return multiplier;
        }
    }

    /// <summary>
    /// Mutable VIP state shared by injection; only the fields VipStatusModelSerializer writes
    /// survive a save and load.
    /// </summary>
    public class VipStatusModel
    {
        public int Level;
        public int CurrentPoints;
        public int DayStreak;
        public int CachedDailyPoints;
        public Dictionary<VipSubscriptionType, int> SubscriptionInventory;
        public Dictionary<VipPointType, int> PointInventory;
        public DateTime SubscriptionEndTime;
        public DateTime LastDailyBonusAwardTime;
        public bool Active;
        public bool VipPurchaseActive;
    }

    /// <summary>
    /// Writes and reads the status as one JSON object; the two inventories become arrays of
    /// objects, each holding an enum name and a Count.
    /// </summary>
    public class VipStatusModelSerializer
    {
        protected static string Level = "Level";
        protected static string CurrentPoints = "CurrentPoints";
        protected static string DayStreak = "DayStreak";
        protected static string SubscriptionEndTime = "SubscriptionEndTime";
        protected static string SubscriptionInventory = "SubscriptionInventory";
        protected static string LastDailyBonusAwardTime = "LastDailyBonusAwardTime";
        protected static string PointInventory = "PointInventory";
        protected static string VipSubscriptionType = "VipSubscriptionType";
        protected static string VipPointType = "VipPointType";
        protected static string Count = "Count";

        private EnumParser _enumParser;

        public VipStatusModelSerializer()
        {
            _enumParser = new EnumParser();
        }

        public string Serialize(VipStatusModel value)
        {
            var sb = new StringBuilder();
            var writer = new JsonWriter(sb);

            writer.WriteObjectStart();
            writer.WritePropertyName(Level);
            writer.Write(value.Level);
            writer.WritePropertyName(CurrentPoints);
            writer.Write(value.CurrentPoints);
            writer.WritePropertyName(DayStreak);
            writer.Write(value.DayStreak);
            writer.WritePropertyName(SubscriptionEndTime);
            // Dates are written with DateTime.ToString() in the current culture's default format,
            // so reading them back relies on TryDateTime accepting that text.
            writer.Write(value.SubscriptionEndTime.ToString());
            writer.WritePropertyName(LastDailyBonusAwardTime);
            writer.Write(value.LastDailyBonusAwardTime.ToString());
            writer.WritePropertyName(SubscriptionInventory);

            writer.WriteArrayStart();
            foreach (var buildingPair in value.SubscriptionInventory)
            {
                writer.WriteObjectStart();

                writer.WritePropertyName(VipSubscriptionType);
                writer.Write(buildingPair.Key.ToString());
                writer.WritePropertyName(Count);
                writer.Write(buildingPair.Value);

                writer.WriteObjectEnd();
            }

            writer.WriteArrayEnd();
            writer.WritePropertyName(PointInventory);

            writer.WriteArrayStart();
            foreach (var buildingPair in value.PointInventory)
            {
                writer.WriteObjectStart();

                writer.WritePropertyName(VipPointType);
                writer.Write(buildingPair.Key.ToString());
                writer.WritePropertyName(Count);
                writer.Write(buildingPair.Value);

                writer.WriteObjectEnd();
            }

            writer.WriteArrayEnd();
            writer.WriteObjectEnd();

            return sb.ToString();
        }

        /// <summary>
        /// Rebuilds the inventories first, then the scalar fields. Dictionary.Add throws if a saved
        /// array holds the same enum name twice.
        /// </summary>
        public VipStatusModel Deserialize(JsonData jsonData)
        {
            var subscriptionInventory = new Dictionary<VipSubscriptionType, int>();
            var pointInventory = new Dictionary<VipPointType, int>();

            // Array entries are read by index; each needs both the type name key and the Count
            // key.
            var jsonSubscriptionInventoryDict = jsonData.GetByKey(SubscriptionInventory);
            for (var i = 0; i < jsonSubscriptionInventoryDict.Count; i++)
            {
                subscriptionInventory.Add(
                    _enumParser.GetEnumElementFromName<VipSubscriptionType>(jsonSubscriptionInventoryDict[i][
                        VipSubscriptionType].ToString()),
                    jsonSubscriptionInventoryDict[i][Count].TryInt());
            }

            var jsonPointInventoryDict = jsonData.GetByKey(PointInventory);
            for (var i = 0; i < jsonPointInventoryDict.Count; i++)
            {
                pointInventory.Add(
                    _enumParser.GetEnumElementFromName<VipPointType>(jsonPointInventoryDict[i][VipPointType]
                        .ToString()),
                    jsonPointInventoryDict[i][Count].TryInt());
            }

            var vipModel = new VipStatusModel
            {
                Level = jsonData.GetByKey(Level).TryInt(),
                CurrentPoints = jsonData.GetByKey(CurrentPoints).TryInt(),
                DayStreak = jsonData.GetByKey(DayStreak).TryInt(),
                SubscriptionEndTime = jsonData.GetByKey(SubscriptionEndTime).TryDateTime(),
                LastDailyBonusAwardTime = jsonData.GetByKey(LastDailyBonusAwardTime).TryDateTime(),
                SubscriptionInventory = subscriptionInventory,
                PointInventory = pointInventory
            };

            return vipModel;
        }
    }
}
