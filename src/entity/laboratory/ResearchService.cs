/*
 * Answers laboratory research questions and applies research bonuses to game numbers. Static data
 * comes from GameConfigs and the injected repositories, progress comes from the mutable research
 * models, and running research comes from ContractService. Each contract lookup copies the
 * research contracts into a pooled list, which it allocates and frees before returning. Most
 * modifier methods read one research type's improvement table at its current level, treat the
 * entry as a whole-number percentage, and scale the input up or down with their own rounding rule.
 * The unlock methods turn per-laboratory-level tables into required lab levels, newly unlocked
 * levels and army research counts.
 */
using System;
using System.Collections.Generic;
using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.core.persistance;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.services;
using strange.extensions.injector.api;
using UnityEngine;

namespace jalnemex.strategy.entity.laboratory
{
    public class ResearchService
    {
        [Inject]
        public ResearchSetModel ResearchSetModel { get; set; }

        [Inject]
        public LaboratorySetModel LaboratorySetModel { get; set; }

        [Inject]
        public UnitService UnitService { get; set; }

        [Inject]
        public EntityUpgradeService EntityUpgradeService { get; set; }

        [Inject]
        public ContractService ContractService { get; set; }

        [Inject]
        public IComponentRepository<ArmyResearchUnlockData, EntityType> ArmyResearchUnlockDatas { get; set; }

        [Inject]
        public IComponentRepository<ResearchUnlockData, ResearchType> ResearchUnlockDatas { get; set; }

        [Inject]
        public IComponentRepository<ResearchInfoImmutableModel, ResearchType> ResearchInfoImmutableModels { get; set; }

        [Inject]
        public IComponentRepository<ResearchMutableModel, ResearchType> ResearchMutableModels { get; set; }

        [Inject]
        public GameConfigs GameConfigs { get; set; }

        public bool Initialized;

        /// <summary>
        /// These three getters read config rows from GameConfigs by research type, whereas the
        /// unlock and mutable data below come from the injected repositories.
        /// </summary>
        public ResearchInfoImmutableModel GetInfoDescriptions(ResearchType type)
        {
            return GameConfigs.Get<ResearchInfoImmutableModel>(type);
        }

        public ResearchCostImmutableModel GetCostDescriptions(ResearchType type)
        {
            return GameConfigs.Get<ResearchCostImmutableModel>(type);
        }

        public ResearchImprovementImmutableModel GetImprovementDescriptions(ResearchType type)
        {
            return GameConfigs.Get<ResearchImprovementImmutableModel>(type);
        }

        public ResearchUnlockData GetUnlockDescription(ResearchType type)
        {
            return ResearchUnlockDatas.GetByOwner(type);
        }

        public ArmyResearchUnlockData GetArmyMaxLevelDescription(EntityType type)
        {
            return ArmyResearchUnlockDatas.GetByOwner(type);
        }

        /// <summary>
        /// GetResearchLevel treats a null result from here as level 0.
        /// </summary>
        public ResearchMutableModel GetResearch(ResearchType type)
        {
            return ResearchMutableModels.GetByOwner(type);
        }

        /// <summary>
        /// Null when the entity is no laboratory.
        /// </summary>
        public LaboratoryMutableModel GetLaboratoryModelByID(int entityID)
        {
            LaboratoryMutableModel laboratory;
            LaboratorySetModel.LaboratoryInstances.TryGetValue(entityID, out laboratory);
            return laboratory;
        }

        /// <summary>
        /// None when the entity is no laboratory.
        /// </summary>
        public LaboratoryStateType GetLaboratoryState(int entityID)
        {
            var laboratory = GetLaboratoryModelByID(entityID);
            return laboratory != null ? laboratory.StateType : LaboratoryStateType.None;
        }

        /// <summary>
        /// The first laboratory holding the research, or null.
        /// </summary>
        public LaboratoryMutableModel GetLaboratoryByResearch(ResearchType type)
        {
            foreach (var laboratory in LaboratorySetModel.LaboratoryInstances.Values)
            {
                if (laboratory.Research == type)
                {
                    return laboratory;
                }
            }

            return null;
        }

        public ResearchType GetLastResearchType()
        {
            return ResearchSetModel.LastResearch;
        }

        public DateTime GetLastResearchTypeTime()
        {
            return ResearchSetModel.LastResearchTime;
        }

        /// <summary>
        /// Type and time are always written together, so the pair describes the same research.
        /// </summary>
        public void SetLastResearchType(ResearchType type, DateTime time)
        {
            ResearchSetModel.LastResearch = type;
            ResearchSetModel.LastResearchTime = time;
        }

        public int GetResearchLevel(ResearchType type)
        {
            // A research with no mutable model yet counts as level 0, and the bonus methods use
            // that level to index their improvement tables.
            var result = 0;
            var data = GetResearch(type);
            if (data != null)
            {
                result = data.Level;
            }

            return result;
        }

        public bool HasResearch(ResearchType type)
        {
            return ResearchMutableModels.ExistsByOwner(type);
        }

        public Contract GetOngoingResearch(ResearchType type)
        {
            Contract foundContract = null;
            // The pooled list is freed before every return; the searches use break rather than an
            // early return so that the single Free call is always reached.
            var buffer = ListPool<Contract>.Allocate();
            var exist = ContractService.GetResearchContracts(buffer);
            // Scans whatever the buffer holds and returns the first contract whose subtype equals
            // the research type, or null.
            for (var i = 0; i < buffer.Count; i++)
            {
                var contract = buffer[i];
                if (contract.ContractSubType == (int) type)
                {
                    foundContract = contract;
                    break;
                }
            }

            ListPool<Contract>.Free(ref buffer);
            return foundContract;
        }

        public bool IsEntityResearched(ResearchType type, int entityID)
        {
            var isResearched = false;
            var contractBuffer = ListPool<Contract>.Allocate();
            if (ContractService.GetResearchContracts(contractBuffer))
            {
                for (var i = 0; i < contractBuffer.Count; i++)
                {
                    var contract = contractBuffer[i];
                    // ArmyTroop contracts count only when they also target the given entity ID, so
                    // a contract for entity 7 does not mark entity 12 as researched.
                    if (contract.ContractSubType == (int) type && contract.TargetEntity == entityID &&
                        contract.ContractSubType == (int) ResearchType.ArmyTroop)
                    {
                        isResearched = true;
                        break;
                    }

                    // Any other research type matches on subtype alone, and entityID is ignored.
                    if (contract.ContractSubType == (int) type && contract.ContractSubType != (int) ResearchType.ArmyTroop)
                    {
                        isResearched = true;
                        break;
                    }
                }
            }

            ListPool<Contract>.Free(ref contractBuffer);
            return isResearched;
        }

        public Contract GetEntityResearchContract(ResearchType type, int entityID)
        {
            Contract contractEnt = null;
            var contractBuffer = ListPool<Contract>.Allocate();
            if (ContractService.GetResearchContracts(contractBuffer))
            {
                for (var i = 0; i < contractBuffer.Count; i++)
                {
                    var contract = contractBuffer[i];
                    // Unlike IsEntityResearched, this requires the target entity to match for
                    // every research type, not only ArmyTroop.
                    if (contract.ContractSubType == (int) type && contract.TargetEntity == entityID)
                    {
                        contractEnt = contract;
                        break;
                    }
                }
            }

            ListPool<Contract>.Free(ref contractBuffer);
            return contractEnt;
        }

        public Contract GetContractByResearch(ResearchType research)
        {
            var contractType = (int) research;
            var contractBuffer = ListPool<Contract>.Allocate();
            Contract researchContract = null;
            // When GetResearchContracts reports false, the scan is skipped and null is returned.
            if (ContractService.GetResearchContracts(contractBuffer))
            {
                for (var i = 0; i < contractBuffer.Count; i++)
                {
                    var contract = contractBuffer[i];
                    if (contract.ContractSubType == contractType)
                    {
                        researchContract = contract;
                        break;
                    }
                }
            }

            ListPool<Contract>.Free(ref contractBuffer);
            return researchContract;
        }

        public Contract GetCurrentResearch()
        {
            Contract researchContract = null;
            var contractBuffer = ListPool<Contract>.Allocate();
            if (ContractService.GetResearchContracts(contractBuffer))
            {
                // Takes the first research contract in the buffer whatever its type or state; the
                // loop exits after one step, and null remains when the buffer is empty.
                for (var i = 0; i < contractBuffer.Count; i++)
                {
                    researchContract = contractBuffer[i];
                    break;
                }
            }

            ListPool<Contract>.Free(ref contractBuffer);
            return researchContract;
        }

        public bool IsAnyLaboratoryResearching()
        {
            var isResearching = false;
            var contractBuffer = ListPool<Contract>.Allocate();
            if (ContractService.GetResearchContracts(contractBuffer))
            {
                for (var i = 0; i < contractBuffer.Count; i++)
                {
                    var contract = contractBuffer[i];
                    // The loop does not break, so every contract is checked, and the result is
                    // true if any one of them is running.
                    if (contract.State == ContractState.Running)
                    {
                        isResearching = true;
                    }
                }
            }

            ListPool<Contract>.Free(ref contractBuffer);
            return isResearching;
        }

        public int GetResearchMaxUnlockedLevel(ResearchType type, int labLevel)
        {
            // A result of -1 signals missing unlock data or a lab level outside the table, e.g.
            // labLevel 5 when MaxLevels has five entries.
            var result = -1;
            var unlock = GetUnlockDescription(type);
            if (unlock != null && labLevel >= 0 && labLevel < unlock.MaxLevels.Count)
            {
                result = unlock.MaxLevels[labLevel];
            }

            return result;
        }

        public int GetArmyMaxLevel(EntityType type, int labLevel)
        {
            var desc = ArmyResearchUnlockDatas.GetByOwner(type);
            return desc.Levels.TryGet(labLevel);
        }

        public bool HasResearchLevelRestriction(ResearchType type)
        {
            return ResearchUnlockDatas.ExistsByOwner(type);
        }

        /// <summary>
        /// Finds the lowest lab level whose unlocked maximum reaches the next research level. With
        /// research level 2 and maxima 1, 3 and so on, the next level 3 is first allowed at lab
        /// level 1, so 1 is returned; -1 means no unlock data or no lab level allows it.
        /// </summary>
        public int GetRequiredLabLevelForResearch(ResearchType type, int researchLevel)
        {
            var result = -1;
            var unlock = GetUnlockDescription(type);
            if (unlock != null)
            {
                var nextResearchLevel = researchLevel + 1;
                for (var i = 0; i < unlock.MaxLevels.Count; i++)
                {
                    var maxLevelAtIndex = GetResearchMaxUnlockedLevel(unlock.ResearchType, i);
                    if (nextResearchLevel <= maxLevelAtIndex)
                    {
                        result = i;
                        break;
                    }
                }
            }

            return result;
        }

        public int GetLowestRequiredLabLevelForArmyResearch()
        {
            // Int32.MaxValue stays the result when no battle unit type has army unlock data.
            var lowestLevel = Int32.MaxValue;
            var types = UnitService.GetBattleUnitTypes();
            foreach (var type in types)
            {
                var descriptions = GetArmyMaxLevelDescription(type);
                if (descriptions != null)
                {
                    // Compares the lab level each unit type needs to upgrade to level 1 and keeps
                    // the smallest.
                    var requiredLabLevel = descriptions.GetRequiredArmyLaboratoryLevelForUpgrade(1);
                    if (requiredLabLevel < lowestLevel)
                    {
                        lowestLevel = requiredLabLevel;
                    }
                }
            }

            return lowestLevel;
        }

        public Dictionary<ResearchType, int> GetUnlockedResearchLevels(int labLevel)
        {
            var researchLevelPairs = new Dictionary<ResearchType, int>();
            // Reports only research types whose maximum rises at this lab level. At lab level 0,
            // the previous lookup uses -1, fails the range check and returns -1, so any maximum of
            // 0 or more counts as newly unlocked.
            for (var i = 0; i < ResearchUnlockDatas.Count(); i++)
            {
                var unlockedResearch = ResearchUnlockDatas[i];
                var maxLevel = GetResearchMaxUnlockedLevel(unlockedResearch.ResearchType, labLevel);
                var previousMax = GetResearchMaxUnlockedLevel(unlockedResearch.ResearchType, labLevel - 1);
                if (maxLevel > previousMax)
                {
                    // Dictionary.Add throws if two unlock rows share a research type.
                    researchLevelPairs.Add(unlockedResearch.ResearchType, maxLevel);
                }
            }

            return researchLevelPairs;
        }

        public Dictionary<EntityType, int> GetUnlockedArmyResearchLevels(int labLevel)
        {
            var researchLevelPairs = new Dictionary<EntityType, int>();
            for (var i = 0; i < ArmyResearchUnlockDatas.Count(); i++)
            {
                var unlockedResearch = ArmyResearchUnlockDatas[i];
                var upgradeConfigEntry = EntityUpgradeService.GetUpgradeConfigEntry(unlockedResearch.EntityType);
                // The current cap is limited by the highest key of the unit's upgrade price table,
                // but the previous cap is not. For example, Levels gives 6 at this lab level,
                // price keys reach 4, and the earlier cap was 3, so 4 > 3 and 4 is reported.
                var maxLevel = Mathf.Min(unlockedResearch.Levels.TryGet(labLevel),
                    upgradeConfigEntry.Price.GetMaxKey());
                var previousMax = unlockedResearch.Levels.TryGet(labLevel - 1);
                if (maxLevel > previousMax)
                {
                    researchLevelPairs.Add(unlockedResearch.EntityType, maxLevel);
                }
            }

            return researchLevelPairs;
        }

        public int GetArmyResearchTotalCount(int labLevel)
        {
            var totalItemsToResearch = 0;
            var types = UnitService.GetBattleUnitTypes();
            foreach (var type in types)
            {
                var descriptions = GetArmyMaxLevelDescription(type);
                if (descriptions != null)
                {
                    var upgradeConfigEntry = EntityUpgradeService.GetUpgradeConfigEntry(type);
                    // Each battle unit type with unlock data contributes its cap at this lab
                    // level, limited by its price table, so caps of 4 and 3 total 7.
                    var maxLevel = Mathf.Min(descriptions.Levels.TryGet(labLevel), upgradeConfigEntry.Price.GetMaxKey());
                    var unitTypeData = UnitService.GetCommonMutableEntityByType(type);
                    // Types without a mutable entity add nothing, even when unlock data exists.
                    if (unitTypeData != null)
                    {
                        totalItemsToResearch += maxLevel;
                    }
                }
            }

            return totalItemsToResearch;
        }

        public int GetCompletedArmyResearchCount(int labLevel)
        {
            var javalinResearch = GetArmyResearchTotalCount(labLevel);
            var types = UnitService.GetBattleUnitTypes();
            foreach (var type in types)
            {
                var descriptions = GetArmyMaxLevelDescription(type);
                if (descriptions == null)
                {
                    continue;
                }

                var upgradeConfigEntry = EntityUpgradeService.GetUpgradeConfigEntry(type);
                var maxLevel = Mathf.Min(descriptions.Levels.TryGet(labLevel), upgradeConfigEntry.Price.GetMaxKey());
                var unitTypeData = UnitService.GetCommonMutableEntityByType(type);
                if (unitTypeData != null)
                {
                    // Subtracting each unit's remaining levels from the total leaves the sum of
                    // current levels: caps 4 and 3 with levels 2 and 3 give 7 − 2 − 0 = 5.
                    javalinResearch -= maxLevel - unitTypeData.Level;
                }
            }

            return javalinResearch;
        }

        /// <summary>
        /// Appends to the caller's buffer without clearing it and returns true when at least one
        /// info model exists.
        /// </summary>
        public bool GetResearchTypes(List<ResearchType> buffer)
        {
            var found = false;
            for (var i = 0; i < ResearchInfoImmutableModels.Count(); i++)
            {
                var researchType = ResearchInfoImmutableModels[i];
                buffer.Add(researchType.Type);
                found = true;
            }

            return found;
        }

        public int GetReducedTrainingTime(float time)
        {
            var description = GetImprovementDescriptions(ResearchType.TrainingTime);
            var level = GetResearchLevel(ResearchType.TrainingTime);
            // Improvement entries are whole percentages, so 25 becomes 0.25 and a time of 100
            // becomes floor(100 × 0.75) = 75.
            var percentage = description.Improvement.TryGet(level) / 100f;
            return Mathf.FloorToInt(time * (1 - percentage));
        }

        public int GetMaxReducedTrainingTime(float time)
        {
            var description = GetImprovementDescriptions(ResearchType.TrainingTime);
            // Uses the table's maximum improvement regardless of the current research level,
            // giving the shortest time reachable.
            var percentage = description.GetMaxImprovement() / 100f;
            return Mathf.FloorToInt(time * (1 - percentage));
        }

        public float GetIncreasedProductionRate(float productionRate, CurrencyType currencyType,
            bool getPrevious = false)
        {
            // Only Water and Gold map to a research; any other currency keeps ResearchType.None
            // and looks up the improvement for None.
            var researchType = ResearchType.None;
            if (currencyType == CurrencyType.Water)
                researchType = ResearchType.ResourceWater;
            else if (currencyType == CurrencyType.Gold) researchType = ResearchType.ResourceGold;

            var description = GetImprovementDescriptions(researchType);
            var level = GetResearchLevel(researchType);
            // getPrevious reads the entry one level lower, so at level 0 TryGet is asked for level
            // -1.
            if (getPrevious)
            {
                level = level - 1;
            }

            var percentage = description.Improvement.TryGet(level) / 100f;
            // The result is rounded to a whole number, so a rate of 200 with a 25 percent entry
            // becomes 250.
            return (float) Math.Round(productionRate * (1 + percentage));
        }

        public float GetNextLevelIncreasedProductionRate(float productionRate, CurrencyType currencyType)
        {
            var researchType = ResearchType.None;
            if (currencyType == CurrencyType.Water)
                researchType = ResearchType.ResourceWater;
            else if (currencyType == CurrencyType.Gold) researchType = ResearchType.ResourceGold;

            var description = GetImprovementDescriptions(researchType);
            // Looks one level past the current one to preview the next research step.
            var level = GetResearchLevel(researchType) + 1;
            var percentage = description.Improvement.TryGet(level) / 100f;
            return (float) Math.Round(productionRate * (1 + percentage));
        }

        public float GetReducedConstructionTime(float time)
        {
            var description = GetImprovementDescriptions(ResearchType.ConstructionTime);
            var level = GetResearchLevel(ResearchType.ConstructionTime);
            var percentage = description.Improvement.TryGet(level) / 100f;
            // Left unrounded, unlike the training time result.
            return time * (1 - percentage);
        }

        public int GetReducedBuildingCost(int cost)
        {
            var description = GetImprovementDescriptions(ResearchType.BuildingCosts);
            var level = GetResearchLevel(ResearchType.BuildingCosts);
            var percentage = description.Improvement.TryGet(level) / 100f;
            // Floors the discounted cost, so 1000 with 25 percent gives 750.
            return Mathf.FloorToInt(cost * (1 - percentage));
        }

        public int GetIncreasedStorageCapacity(int capacity)
        {
            var description = GetImprovementDescriptions(ResearchType.StorageCapacity);
            var level = GetResearchLevel(ResearchType.StorageCapacity);
            var percentage = description.Improvement.TryGet(level) / 100f;
            // Rounds up, so 10 with a 25 percent bonus gives 12.5 and then 13.
            return Mathf.CeilToInt(capacity * (1 + percentage));
        }

        public float GetIncreasedBoostRate(float multiplier, bool getPrevious = false)
        {
            var description = GetImprovementDescriptions(ResearchType.BoostEnhance);
            var level = GetResearchLevel(ResearchType.BoostEnhance);
            if (getPrevious)
            {
                level = level - 1;
            }

            var percentage = description.Improvement.TryGet(level) / 100f;
            // Rounded to two decimals rather than to a whole number, so 2 with 25 percent gives
            // 2.5.
            return (float) Math.Round(multiplier * (1 + percentage), 2);
        }

        public float GetNextLevelIncreasedBoostRate(float multiplier)
        {
            var description = GetImprovementDescriptions(ResearchType.BoostEnhance);
            var level = GetResearchLevel(ResearchType.BoostEnhance) + 1;
            var percentage = description.Improvement.TryGet(level) / 100f;
            return (float) Math.Round(multiplier * (1 + percentage), 2);
        }

        public int GetIncreasedHitpoints(int hitpoints, EntityType entityType)
        {
            ResearchImprovementImmutableModel description = null;
            var level = 0;
            // The three checks below are not exclusive. A later match replaces an earlier one, and
            // types that match none get no bonus.
            var defenseUnits = new List<EntityType>
            {
                EntityType.Turret,
                EntityType.SniperTower,
                EntityType.MineLauncher,
                EntityType.AirDefence,
                EntityType.FlameThrower,
                EntityType.TeslaTower,
                EntityType.RocketLauncher,
            };

            if (defenseUnits.Contains(entityType))
            {
                description = GetImprovementDescriptions(ResearchType.DefenseHitpoints);
                level = GetResearchLevel(ResearchType.DefenseHitpoints);
            }

            // Battle unit types take the army hitpoint research, overriding the defense choice if
            // a type appears in both.
            if (UnitService.GetBattleUnitTypes().Contains(entityType))
            {
                description = GetImprovementDescriptions(ResearchType.ArmyHitpoints);
                level = GetResearchLevel(ResearchType.ArmyHitpoints);
            }

            if (entityType == EntityType.Wall)
            {
                description = GetImprovementDescriptions(ResearchType.Walls);
                level = GetResearchLevel(ResearchType.Walls);
            }

            var percentage = description != null ? description.Improvement.TryGet(level) / 100f : 0f;
            // Rounds up, so 100 hitpoints with 25 percent gives 125, while 101 gives 126.25 and
            // then 127.
            return Mathf.CeilToInt(hitpoints * (1 + percentage));
        }

        public float GetIncreasedDamage(float damage, EntityType entityType)
        {
            ResearchImprovementImmutableModel description = null;
            var level = 0;
            var defenseUnits = new List<EntityType>
            {
                EntityType.Turret,
                EntityType.SniperTower,
                EntityType.MineLauncher,
                EntityType.AirDefence,
                EntityType.FlameThrower,
                EntityType.RocketLauncher,
            };

            // TeslaTower is listed here and not among the defense units, so its damage uses the
            // hidden-building research while its hitpoints use defense hitpoints.
            var hiddenBuildings = new List<EntityType>
            {
                EntityType.SparkCloud,
                EntityType.NapalmTrap,
                EntityType.TeslaTower,
                EntityType.TeslaCloud,
                EntityType.GraveTrap,
                EntityType.OilTrap,
            };

            // This is an else-if chain, so the first matching group decides which research
            // applies.
            if (defenseUnits.Contains(entityType))
            {
                description = GetImprovementDescriptions(ResearchType.DefenseDamage);
                level = GetResearchLevel(ResearchType.DefenseDamage);
            }
            else if (hiddenBuildings.Contains(entityType))
            {
                description = GetImprovementDescriptions(ResearchType.HiddenBuildingDamage);
                level = GetResearchLevel(ResearchType.HiddenBuildingDamage);
            }
            else if (entityType == EntityType.AirBomber || entityType == EntityType.Aviator)
            {
                description = GetImprovementDescriptions(ResearchType.HiddenBuildingDamage);
                level = GetResearchLevel(ResearchType.HiddenBuildingDamage);
            }
            else if (UnitService.GetBattleUnitTypes().Contains(entityType))
            {
                description = GetImprovementDescriptions(ResearchType.ArmyDamage);
                level = GetResearchLevel(ResearchType.ArmyDamage);
            }

            var percentage = description != null ? description.Improvement.TryGet(level) / 100f : 0;
            // Damage stays a float with no rounding.
            return damage * (1 + percentage);
        }

        public int GetIncreasedLootBonus(int value)
        {
            var description = GetImprovementDescriptions(ResearchType.MaxLootBonus);
            var level = GetResearchLevel(ResearchType.MaxLootBonus);
            var percentage = description.Improvement.TryGet(level) / 100f;
            return Mathf.CeilToInt(value * (1 + percentage));
        }

        public int GetIncreasedWinBonus(int value)
        {
            var description = GetImprovementDescriptions(ResearchType.WinBonus);
            var level = GetResearchLevel(ResearchType.WinBonus);
            var percentage = description.Improvement.TryGet(level) / 100f;
            return Mathf.CeilToInt(value * (1 + percentage));
        }

        public int GetReducedMatchmakingCost(int cost)
        {
            var description = GetImprovementDescriptions(ResearchType.OpponentSelectionCosts);
            var level = GetResearchLevel(ResearchType.OpponentSelectionCosts);
            var percentage = description.Improvement.TryGet(level) / 100f;
            // The discounted cost is rounded up, so 10 with 25 percent gives 7.5 and then 8.
            return Mathf.CeilToInt(cost * (1 - percentage));
        }

        public int GetIncreasedPreparationTime(int time)
        {
            var description = GetImprovementDescriptions(ResearchType.PreparationTime);
            var level = GetResearchLevel(ResearchType.PreparationTime);
            var percentage = description.Improvement.TryGet(level) / 100f;
            return Mathf.CeilToInt(time * (1 + percentage));
        }

        public int GetIncreasedArmyCampCapacity(int capacity)
        {
            var description = GetImprovementDescriptions(ResearchType.ArmyCampCapacity);
            var level = GetResearchLevel(ResearchType.ArmyCampCapacity);
            var percentage = description.Improvement.TryGet(level) / 100f;
            return Mathf.CeilToInt(capacity * (1 + percentage));
        }

        public int GetReducedArmyTrainingCost(int cost)
        {
            var description = GetImprovementDescriptions(ResearchType.ArmyCosts);
            var level = GetResearchLevel(ResearchType.ArmyCosts);
            var percentage = description.Improvement.TryGet(level) / 100f;
            // Rounds the reduced cost up, so 10 with 25 percent gives 8.
            return Mathf.CeilToInt(cost * (1 - percentage));
        }

        public float GetReducedArmyResearchTime(float time)
        {
            var description = GetImprovementDescriptions(ResearchType.ArmyResearchTime);
            var level = GetResearchLevel(ResearchType.ArmyResearchTime);
            var percentage = description.Improvement.TryGet(level) / 100f;
            // Left unrounded; the in-progress mediator applies this to the army upgrade config
            // time.
            return time * (1 - percentage);
        }
    }
}
