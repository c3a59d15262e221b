/*
 * Builds the rows of an entity's statistics panel. For an entity type and level it looks up the
 * statistics configured for that type and fills one pooled buffer per statistic with localized
 * text, a numeric value, a progress fraction and a sprite path, then passes the list to a view.
 * SetInfoViewData makes one row per statistic at the given level. SetUpgradeViewData evaluates
 * each statistic at the current and the next level and merges each pair into a "value + delta"
 * row. GetInfoViewData picks the accessor for each statistic kind, and each accessor reads
 * injected repositories and services. Buffers are returned to their pools right after the view's
 * SetViewDatas call, so the view has to copy what it needs during that call.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;
using jalnemex.core.persistance;
using jalnemex.core.collections;
using jalnemex.core.repositories;
using jalnemex.core.pools;
using jalnemex.strategy.core.commerce;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.armyCamp;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.defence;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.projectile;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.army;
using jalnemex.strategy.ai.targeting;
using jalnemex.strategy.localization;
using jalnemex.strategy.services;
using jalnemex.strategy.vip;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Holds the data sources that every statistic accessor shares and the protected routines that
    /// fill panel buffers. Subclass mediators call SetInfoViewData or SetUpgradeViewData with their
    /// own views.
    /// </summary>
    public class BaseStatisticPanelMediator : Mediator
    {
        #region Inject

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public EntityHealthSetModel EntityHealthSetModel { get; set; }

        [Inject]
        public EntityInfoViewSetModel EntityInfoSetModel { get; set; }

        [Inject]
        public LocalizationModel LocalizationModel { get; set; }

        /// <summary>
        /// Keyed by entity type. It gives the projectile type whose effect tables supply the
        /// damage, area and spring statistics.
        /// </summary>
        [Inject]
        public IComponentRepository<OffenceData, EntityType> OffenceDatas { get; set; }

        [Inject]
        public IComponentRepository<ProjectileImmutableModel, EntityType> ProjectileImmutableModels { get; set; }

        [Inject]
        public ProjectileService ProjectileService { get; set; }

        [Inject]
        public EntityHealthService EntityHealthService { get; set; }

        /// <summary>
        /// BombDefenceData entries keyed by entity type. Only ReArmCost reads them, for its
        /// per-level prices.
        /// </summary>
        [Inject]
        public IComponentRepository<BombDefenceData, EntityType> PassiveDefenceDatas { get; set; }

        /// <summary>
        /// Live collector models looked up by entity ID. They are read only when ProductionCapacity
        /// reports the amount produced so far.
        /// </summary>
        [Inject]
        public CollectorSetModel CollectorSetModel { get; set; }

        /// <summary>
        /// Live storage models looked up by entity ID and currency. StorageCapacity reads the
        /// currently stored amount from them.
        /// </summary>
        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        [Inject]
        public UnitService UnitService { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject]
        public VipService VipService { get; set; }

        [Inject]
        public CostService CostService { get; set; }

        [Inject]
        public TimeViewExtension TimeViewExtension { get; set; }

        [Inject]
        public EntityUpgradeService EntityUpgradeService { get; set; }

        /// <summary>
        /// Lists, per entity type, which statistics the panel shows and in what order. A missing
        /// entry makes both Set methods return false before anything is allocated.
        /// </summary>
        [Inject]
        public IComponentRepository<StatisticPanelData, EntityType> StatisticPanelDatas { get; set; }

        /// <summary>
        /// Per statistic, holds a localization key for the text format and the icon sprite path.
        /// Most accessors read both.
        /// </summary>
        [Inject]
        public IComponentRepository<StatisticDescriptionData, EntityStatisticType> StatisticDescriptionDatas { get; set; }

        [Inject]
        public IComponentRepository<UnitPriceData, EntityType> UnitPriceDatas { get; set; }

        [Inject]
        public GameConfigs GameConfigs { get; set; }

        /// <summary>
        /// Per collector type, holds the capacity and production-rate tables keyed by level.
        /// </summary>
        [Inject]
        public IComponentRepository<CollectorConfigEntry, EntityType> CollectorConfigEntrys { get; set; }

        [Inject]
        public CollectorService CollectorService { get; set; }

        [Inject]
        public StorageService StorageService { get; set; }

        #endregion

        #region Data Animator

        /// <summary>
        /// These offsets pick the reference level that a progress bar is measured against. The
        /// reference is level + offset when isNextLevel is set and level + offset + 1 otherwise,
        /// clamped to the table's highest key. In an upgrade pair from level 3 with HEALTH_OFFSET
        /// 15, the current row uses 3+15+1 = 19 and the next row uses 4+15 = 19. Both bars
        /// therefore share one scale, as long as 19 does not exceed the max key, in which case both
        /// use the max key.
        /// </summary>
        private const int PRODUCTION_OFFSET = 5;
        private const int PRODUCTION_CAPACITY_OFFSET = 5;
        private const int STORAGE_OFFSET = 3;
        private const int HEALTH_OFFSET = 15;
        private const int TRAINING_COST_OFFSET = 9;
        private const int DAMAGE_OFFSET = 14;

        /// <summary>
        /// Fills an info panel with every statistic configured for the entity type, in configured
        /// order, evaluated at one level. A row is added for each statistic whether or not its
        /// accessor succeeded. Returns false only when the type has no panel configuration.
        /// </summary>
        protected bool SetInfoViewData(EntityType entityType, int level, InfoStatisticPanelsView view, int entityID = -1)
        {
            StatisticPanelData statisticPanel = StatisticPanelDatas.GetByOwner(entityType);
            if (statisticPanel == null)
            {
                return false;
            }

            // Both the list and its items are borrowed from pools. They are only valid until the
            // frees below, which run right after the view has consumed them.
            var infoViewDatas = ListPool<InfoStatisticViewData>.Allocate();
            for (int i = 0; i < statisticPanel.Statistics.Count; i++)
            {
                EntityStatisticType statisticType = statisticPanel.Statistics[i];
                InfoStatisticViewData infoViewData = SharedPools.Default<InfoStatisticViewData>().Allocate();

                // EntityInfo screen mode makes capacity statistics show live amounts against
                // capacity, and makes health show a full bar for non-battle entities.
                GetInfoViewData(entityType, level, statisticType, infoViewData, entityID, ScreenType.EntityInfo, false);

                infoViewDatas.Add(infoViewData);
            }

            view.SetViewDatas(infoViewDatas);

            // Every item goes back to the shared pool before the list itself is released. After
            // this point the view must not hold on to these objects, because later allocations may
            // reuse them.
            for (int i = 0; i < infoViewDatas.Count; i++)
            {
                InfoStatisticViewData viewData = infoViewDatas[i];
                SharedPools.Default<InfoStatisticViewData>().Free(viewData);
            }
            ListPool<InfoStatisticViewData>.Free(ref infoViewDatas);

            return true;
        }

        /// <summary>
        /// Fills an upgrade panel. For each configured statistic, the value at the current level
        /// and at the next level is computed into two temporary info buffers. When both succeed
        /// they are merged into one upgrade row. Only the merged rows reach the view, so the
        /// temporary buffers are freed inside each loop pass.
        /// </summary>
        protected bool SetUpgradeViewData(EntityType entityType, int level, UpgradeStatisticPanelsView view, int entityID = -1)
        {
            StatisticPanelData statisticPanel = StatisticPanelDatas.GetByOwner(entityType);
            if (statisticPanel == null)
            {
                return false;
            }

            var upgradeViewDatas = ListPool<UpgradeStatisticViewData>.Allocate();
            for (int i = 0; i < statisticPanel.Statistics.Count; i++)
            {
                EntityStatisticType statisticType = statisticPanel.Statistics[i];
                UpgradeStatisticViewData upgradeViewData = SharedPools.Default<UpgradeStatisticViewData>().Allocate();

                InfoStatisticViewData thisLevelInfoViewData = SharedPools.Default<InfoStatisticViewData>().Allocate();
                InfoStatisticViewData nextLevelInfoViewData = SharedPools.Default<InfoStatisticViewData>().Allocate();

                bool thisLevelResultIsValid = GetInfoViewData(entityType, level, statisticType, thisLevelInfoViewData, entityID, ScreenType.EntityUpgrade, false);
                // The next level is requested with isNextLevel set. This lowers its offset by one,
                // so both calls end up at the same reference level and their progress fractions
                // are comparable.
                bool nextLevelResultIsValid = GetInfoViewData(entityType, level + 1, statisticType, nextLevelInfoViewData, entityID, ScreenType.EntityUpgrade, true);

                // If either level fails, the row is still added. It then carries only the sprite
                // path set below.
                if (thisLevelResultIsValid && nextLevelResultIsValid)
                {
                    GetUpgradeStatisticViewData(statisticType, thisLevelInfoViewData, nextLevelInfoViewData, upgradeViewData);
                }
                upgradeViewDatas.Add(upgradeViewData);
                // The sprite is taken straight from the statistic's description. This works even
                // when the merge was skipped.
                StatisticDescriptionData statisticDesc = StatisticDescriptionDatas.GetByOwner(statisticType);
                if(statisticDesc != null)
                {
                    upgradeViewData.SpritePath = statisticDesc.SpritePath;
                }

                SharedPools.Default<InfoStatisticViewData>().Free(ref thisLevelInfoViewData);
                SharedPools.Default<InfoStatisticViewData>().Free(ref nextLevelInfoViewData);

            }

            view.SetViewDatas(upgradeViewDatas);

            for (int i = 0; i < upgradeViewDatas.Count; i++)
            {
                UpgradeStatisticViewData viewData = upgradeViewDatas[i];
                SharedPools.Default<UpgradeStatisticViewData>().Free(viewData);
            }
            ListPool<UpgradeStatisticViewData>.Free(ref upgradeViewDatas);

            return true;
        }

        /// <summary>
        /// Routes one statistic to its accessor and returns that accessor's success flag. Damage
        /// and DamagePerSecond share one accessor, and the gold and water variants share theirs.
        /// Any statistic not listed returns false and leaves the buffer untouched. entityID matters
        /// to the capacity statistics, which read the stored or produced amount of that specific
        /// instance.
        /// </summary>
        protected bool GetInfoViewData(EntityType entityType, int level, EntityStatisticType statisticType, InfoStatisticViewData buffer, int entityID = -1, ScreenType screenType = ScreenType.Unknown, bool isNextLevel = false)
        {

            switch (statisticType)
            {
                case EntityStatisticType.Hitpoints:
                    return Health(statisticType, entityType, level, buffer, screenType, isNextLevel);


                case EntityStatisticType.Damage:
                    return DamagePerSecond(statisticType, entityType, level, buffer, isNextLevel);


                case EntityStatisticType.DamagePerSecond:
                    return DamagePerSecond(statisticType, entityType, level, buffer, isNextLevel);


                case EntityStatisticType.GoldMineProductionRate:
                case EntityStatisticType.WaterPumpProductionRate:
                    return ProductionRate(statisticType, entityType, level, buffer, isNextLevel, entityID);


                case EntityStatisticType.GoldMineCapacity:
                case EntityStatisticType.WaterPumpCapacity:
                    return ProductionCapacity(statisticType, entityType, level, buffer, isNextLevel, entityID, screenType);


                case EntityStatisticType.GoldStorageCapacity:
                case EntityStatisticType.WaterStorageCapacity:
                    return StorageCapacity(statisticType, entityType, level, buffer, isNextLevel, entityID, screenType);


                case EntityStatisticType.TotalTroopCapacity:
                    return TotalTroopCapacity(statisticType, entityType, level, buffer);


                case EntityStatisticType.SpringCapacity:
                    return SpringCapacity(statisticType, entityType, level, buffer);

                case EntityStatisticType.RearmCost:
                    return ReArmCost(statisticType, entityType, level, buffer);


                case EntityStatisticType.AreaOfEffect:
                    return AreaOfEffect(statisticType, entityType, level, buffer);


                case EntityStatisticType.TrainingGoldCost:
                    return TrainingCost(statisticType, entityType, level, buffer, isNextLevel, entityID);


                case EntityStatisticType.TrainingWaterCost:
                    return TrainingCost(statisticType, entityType, level, buffer, isNextLevel, entityID);


                case EntityStatisticType.TrainingTime:
                    return TrainingTime(statisticType, entityType, level, buffer, entityID);

                default:
                    return false;
            }
        }

        #endregion

        #region Data Accessor

        /// <summary>
        /// Resolves the entity's offence data to its projectile model, then takes the damage effect
        /// at the given level and at the offset reference level. Each value is raised by the
        /// research damage bonus and rounded to one decimal. Progress is current over reference.
        /// With 40 damage at level 2, and 80 at the reference min(2+14+1, maxKey), the bar reads
        /// 0.5. Fails when offence data, the projectile model, or either effect is missing.
        /// </summary>
        protected bool DamagePerSecond(EntityStatisticType statistic, EntityType entityType, int level, InfoStatisticViewData buffer, bool isNextLevel)
        {
            OffenceData offenceData = OffenceDatas.GetByOwner(entityType);
            if (offenceData == null)
            {
                return false;
            }

            EntityType projectileType = offenceData.ProjectileType;
            ProjectileImmutableModel projectileImmutable = ProjectileImmutableModels.GetByOwner(projectileType);
            if (projectileImmutable == null)
            {
                return false;
            }

            ProjectileDamageEffect thisLevelEffect = ProjectileService.GetDamageEffect(projectileImmutable, level);


            int maxLevel = projectileImmutable.ProjectileEffects.GetMaxKey();
            // Applies the shared offset rule. With DAMAGE_OFFSET 14, the reference is usually just
            // the highest effect key unless the table is long.
            int newLevel = isNextLevel ? level + DAMAGE_OFFSET : level + DAMAGE_OFFSET + 1;
            maxLevel = Mathf.Min(newLevel, maxLevel);
            ProjectileDamageEffect maxLevelEffect = ProjectileService.GetDamageEffect(projectileImmutable, maxLevel);

            if (thisLevelEffect == null || maxLevelEffect == null)
            {
                return false;
            }

            StatisticDescriptionData statisticDescriptionData = StatisticDescriptionDatas.GetByOwner(statistic);
            string textFormat = LocalizationModel.GetLocalizedValue(statisticDescriptionData.TextFormat);

            // Math.Round works on double, so the bonus result is rounded there and narrowed back
            // to float. Value, text and progress all use the rounded figures.
            float value = (float)Math.Round(ResearchService.GetIncreasedDamage(thisLevelEffect.Value, entityType), 1);
            float maxValue = (float)Math.Round(ResearchService.GetIncreasedDamage(maxLevelEffect.Value, entityType), 1);
            buffer.Text = string.Format(textFormat, value);
            buffer.Value = value;
            buffer.Progress = value / maxValue;
            buffer.SpritePath = statisticDescriptionData.SpritePath;

            return true;
        }

        /// <summary>
        /// Looks up hitpoints at the given level and at the offset reference level, and raises both
        /// by the research hitpoint bonus. Fails only when the entity type has no health
        /// configuration. The text shows the boosted current value only, while Progress depends on
        /// the screen.
        /// </summary>
        protected bool Health(EntityStatisticType statistic, EntityType entityType, int level, InfoStatisticViewData buffer, ScreenType screenType, bool isNextLevel)
        {
            HealthConfigEntry healthConfig = EntityHealthService.GetDescription(entityType);
            if (healthConfig == null)
            {
                return false;
            }

            int value = healthConfig.Health.TryGet(level);
            int maxLevel = healthConfig.Health.GetMaxKey();
            int newLevel = isNextLevel ? level + HEALTH_OFFSET : level + HEALTH_OFFSET + 1;
            maxLevel = Mathf.Min(newLevel, maxLevel);
            int maxValue = healthConfig.Health.TryGet(maxLevel);

            StatisticDescriptionData statisticDescriptionData = StatisticDescriptionDatas.GetByOwner(statistic);
            string textFormat = LocalizationModel.GetLocalizedValue(statisticDescriptionData.TextFormat);

            // The same description is looked up a second time. This copy is used only for the
            // null-checked sprite path.
            StatisticDescriptionData formatStruncture = StatisticDescriptionDatas.GetByOwner(statistic);
            string innerFormat = "{0}";

            
            //Add Hp upgrade bonus
           int newValue = ResearchService.GetIncreasedHitpoints(value, entityType);
           int newMaxValue = ResearchService.GetIncreasedHitpoints(maxValue, entityType);


            int numerator, denominator;

            // On the info screen, non-battle entities are divided by their own value, so a
            // building with 1200 hitpoints shows a bar of 1200/1200 = 1. Battle units, and every
            // entity on other screens, are measured against the reference level's hitpoints.
            if (screenType == ScreenType.EntityInfo && !UnitService.GetBattleUnitTypes().Contains(entityType))
            {
                numerator = newValue;
                denominator = newValue;
            }
            else
            {
                numerator = newValue;
                denominator = newMaxValue;
            }
            // This is floating-point division, so a zero denominator yields NaN or infinity rather
            // than an exception.
            float progress = (float)numerator / denominator;



            string innerText = string.Format(innerFormat, numerator.ToSpaceString());
            buffer.Text = string.Format(textFormat, innerText);
            buffer.Value = newValue;
            buffer.Progress = progress;
            buffer.SpritePath = formatStruncture == null ? string.Empty : formatStruncture.SpritePath;

            return true;
        }

        /// <summary>
        /// Reads the projectile effect at the given level and at the highest key, and requires both
        /// to expose an effect radius. Fails otherwise. There is no offset clamp and no research
        /// bonus: the raw radius is shown, and progress is that radius over the top-level radius.
        /// </summary>
        protected bool AreaOfEffect(EntityStatisticType statistic, EntityType entityType, int level, InfoStatisticViewData buffer)
        {
            OffenceData offenceData = OffenceDatas.GetByOwner(entityType);
            if (offenceData == null)
            {
                return false;
            }

            EntityType projectileType = offenceData.ProjectileType;
            ProjectileImmutableModel projectileImmutable = ProjectileImmutableModels.GetByOwner(projectileType);
            if (projectileImmutable == null)
            {
                return false;
            }

            IHaveEffectRadius thisLevelEffect = projectileImmutable.ProjectileEffects.TryGet(level) as IHaveEffectRadius;
            IHaveEffectRadius maxLevelEffect = projectileImmutable.ProjectileEffects.GetByMaxKey() as IHaveEffectRadius;

            if (thisLevelEffect == null || maxLevelEffect == null)
            {
                return false;
            }

            StatisticDescriptionData statisticDescriptionData = StatisticDescriptionDatas.GetByOwner(statistic);
            string textFormat = LocalizationModel.GetLocalizedValue(statisticDescriptionData.TextFormat);

            var value = thisLevelEffect.EffectRadius;
            buffer.Text = string.Format(textFormat, value);
            buffer.Value = value;
            // A zero top-level radius would otherwise divide by zero. In that case progress falls
            // back to 0.
            buffer.Progress = maxLevelEffect.EffectRadius != 0 ? value / maxLevelEffect.EffectRadius : 0;
            buffer.SpritePath = statisticDescriptionData.SpritePath;

            return true;
        }

        /// <summary>
        /// Reads the rearm price at the given level and the price at index Prices.Count - 1, which
        /// is treated as the last level. Progress is current amount over last amount. For example,
        /// 600 against 1500 gives 0.4. There is no null check on the bomb data, and the method
        /// always returns true.
        /// </summary>
        protected bool ReArmCost(EntityStatisticType statistic, EntityType entityType, int level, InfoStatisticViewData buffer)
        {
            BombDefenceData bombDefenceData = PassiveDefenceDatas.GetByOwner(entityType);
            Price thisLevelValue = bombDefenceData.GetPrice(level);
            int maxLevel = bombDefenceData.Prices.Count - 1;
            Price maxLevelValue = bombDefenceData.GetPrice(maxLevel);

            StatisticDescriptionData statisticDescriptionData = StatisticDescriptionDatas.GetByOwner(statistic);
            string textFormat = LocalizationModel.GetLocalizedValue(statisticDescriptionData.TextFormat);
            buffer.Text = string.Format(textFormat, thisLevelValue.Amount.ToSpaceString());
            buffer.Value = thisLevelValue.Amount;
            buffer.Progress = (float)thisLevelValue.Amount / maxLevelValue.Amount;
            buffer.SpritePath = statisticDescriptionData == null ? string.Empty : statisticDescriptionData.SpritePath;

            return true;
        }

        /// <summary>
        /// Reads the spring trap effect at the given level and at the highest key. Fails if either
        /// is absent or is not a spring trap effect. Both capacities pass through the same research
        /// damage increase call before the value and progress (current over top) are set.
        /// </summary>
        protected bool SpringCapacity(EntityStatisticType statistic, EntityType entityType, int level, InfoStatisticViewData buffer)
        {
            OffenceData offenceData = OffenceDatas.GetByOwner(entityType);
            if (offenceData == null)
            {
                return false;
            }

            EntityType projectileType = offenceData.ProjectileType;
            ProjectileImmutableModel projectileImmutable = ProjectileImmutableModels.GetByOwner(projectileType);
            if (projectileImmutable == null)
            {
                return false;
            }

            ProjectileSpringTrapEffect thisLevelEffect = projectileImmutable.ProjectileEffects.TryGet(level) as ProjectileSpringTrapEffect;
            ProjectileSpringTrapEffect maxLevelEffect = projectileImmutable.ProjectileEffects.GetByMaxKey() as ProjectileSpringTrapEffect;
            if (thisLevelEffect == null || maxLevelEffect == null)
            {
                return false;
            }

            float value = ResearchService.GetIncreasedDamage(thisLevelEffect.SpringCapacity, entityType);
            float maxValue = ResearchService.GetIncreasedDamage(maxLevelEffect.SpringCapacity, entityType);

            StatisticDescriptionData statisticDescriptionData = StatisticDescriptionDatas.GetByOwner(statistic);
            string textFormat = LocalizationModel.GetLocalizedValue(statisticDescriptionData.TextFormat);
            buffer.Text = string.Format(textFormat, value.ToSpaceString());
            buffer.Value = value;
            buffer.Progress = value / maxValue;
            buffer.SpritePath = statisticDescriptionData.SpritePath;

            return true;
        }

        /// <summary>
        /// Reads army camp capacity at the given level and at the highest key. Only the displayed
        /// text gets the research capacity bonus. Value and Progress use the raw capacities. As a
        /// result, upgrade deltas and bars ignore the bonus while the text includes it.
        /// </summary>
        protected bool TotalTroopCapacity(EntityStatisticType statistic, EntityType entityType, int level, InfoStatisticViewData buffer)
        {
            ArmyCampConfig staticData = GameConfigs.Get<ArmyCampConfig>(entityType);
            int currentCapacity = staticData.Capacity.TryGet(level);
            int maxCapacity = staticData.Capacity.GetByMaxKey();


            StatisticDescriptionData statisticDescriptionData = StatisticDescriptionDatas.GetByOwner(statistic);
            string textFormat = LocalizationModel.GetLocalizedValue(statisticDescriptionData.TextFormat);
            buffer.Text = string.Format(textFormat, ResearchService.GetIncreasedArmyCampCapacity(currentCapacity).ToSpaceString());
            buffer.Value = currentCapacity;
            buffer.Progress = (float)currentCapacity / (float)maxCapacity;
            buffer.SpritePath = statisticDescriptionData == null ? string.Empty : statisticDescriptionData.SpritePath;

            return true;
        }

        /// <summary>
        /// Reports collector capacity as "numerator/denominator". The collector model for entityID
        /// is fetched and its ProducedAmount read on every call, even when the screen does not use
        /// it.
        /// </summary>
        protected bool ProductionCapacity(EntityStatisticType statistic, EntityType entityType, int level, InfoStatisticViewData buffer, bool isNextLevel, int entityID = -1, ScreenType screenType = ScreenType.EntityInfo)
        {
            CollectorMutableModel collectorModel = CollectorService.GetCollectorModel(entityID);
            CollectorConfigEntry collectorEntry = CollectorConfigEntrys.GetByOwner(entityType);
            int value = collectorEntry.Capacity.TryGet(level);
            int maxLevel = collectorEntry.Capacity.GetMaxKey();

            int newLevel = isNextLevel ? level + PRODUCTION_CAPACITY_OFFSET : level + PRODUCTION_CAPACITY_OFFSET + 1;
            maxLevel = Mathf.Min(newLevel, maxLevel);
            int realMaxValue = collectorEntry.Capacity.TryGet(maxLevel);

            int currentValue = collectorModel.ProducedAmount;

            StatisticDescriptionData statisticDescriptionData = StatisticDescriptionDatas.GetByOwner(statistic);
            string textFormat = LocalizationModel.GetLocalizedValue(statisticDescriptionData.TextFormat);

            int numerator;
            int denominator;

            // On the info screen the bar shows how full this collector is: produced 300 with
            // capacity 1000 gives "300/1000" and progress 0.3. Other screens compare the level's
            // capacity with the offset reference level's capacity.
            if(screenType == ScreenType.EntityInfo)
            {
                numerator = currentValue;
                denominator = value;
            }
            else
            {
                numerator = value;
                denominator = realMaxValue;
            }

            float progress = (float)numerator / (float)denominator;

            string innerText = string.Format("{0}/{1}", numerator.ToSpaceString(), denominator.ToSpaceString());
            buffer.Text = string.Format(textFormat, innerText);
            // Value is the numerator. On upgrade screens that makes the delta the change in
            // capacity between the two levels.
            buffer.Value = numerator;
            buffer.Progress = progress;
            buffer.SpritePath = statisticDescriptionData == null ? string.Empty : statisticDescriptionData.SpritePath;

            return true;
        }

        /// <summary>
        /// Gets the effective rate from CollectorService at the given level and at the offset
        /// reference level. It takes the max key from the config's ProductionRate table. Progress
        /// is rate over reference rate, and the text shows the current rate only.
        /// </summary>
        protected bool ProductionRate(EntityStatisticType statistic, EntityType entityType, int level, InfoStatisticViewData buffer, bool isNextLevel, int entityID = -1)
        {
            CollectorConfigEntry config = CollectorConfigEntrys.GetByOwner(entityType);
            float value = CollectorService.RealProductionRate(level, config.ID);
            int maxLevel = config.ProductionRate.GetMaxKey();


            int newLevel = isNextLevel ?  level + PRODUCTION_OFFSET : level + PRODUCTION_OFFSET + 1;
            maxLevel = Mathf.Min(newLevel, maxLevel);
            float maxValue = CollectorService.RealProductionRate(maxLevel, config.ID);
            
            StatisticDescriptionData statisticDescriptionData = StatisticDescriptionDatas.GetByOwner(statistic);
            string textFormat = LocalizationModel.GetLocalizedValue(statisticDescriptionData.TextFormat);
            buffer.Text = string.Format(textFormat, value.ToSpaceString());
            buffer.Value = value;
            buffer.Progress = (float)value / maxValue;
            buffer.SpritePath = statisticDescriptionData == null ? string.Empty : statisticDescriptionData.SpritePath;

            return true;
        }

        protected bool StorageCapacity(EntityStatisticType statistic, EntityType entityType, int level, InfoStatisticViewData buffer, bool isNextLevel, int entityID = -1, ScreenType screenType = ScreenType.EntityInfo)
        {
            // Chooses the currency from the statistic kind. Gold is the default for any other
            // statistic.
            CurrencyType currencyType = CurrencyType.Gold;
            switch (statistic)
            {
                case EntityStatisticType.WaterStorageCapacity:
                    {
                        currencyType = CurrencyType.Water;
                        break;
                    }

                case EntityStatisticType.GoldStorageCapacity:
                    {
                        currencyType = CurrencyType.Gold;
                        break;
                    }
            }

            // The live storage model is looked up by entity ID and currency. Its own currency then
            // selects the config entry, so the capacity table always matches the model actually
            // read.
            StorageMutableModel storageModel = StorageSetModel.GetStorageModel(entityID, currencyType);
            StorageConfigEntry storageEntry = StorageService.GetStorageDescription(entityType, storageModel.CurrencyType);
            int value = storageEntry.Capacity.TryGet(level);
            int maxLevel = storageEntry.Capacity.GetMaxKey();

            int newLevel = isNextLevel ? level + STORAGE_OFFSET : level + STORAGE_OFFSET + 1;
            maxLevel = Mathf.Min(newLevel, maxLevel);
            int realMaxValue = storageEntry.Capacity.TryGet(maxLevel);

            StatisticDescriptionData statisticDescriptionData = StatisticDescriptionDatas.GetByOwner(statistic);
            string textFormat = LocalizationModel.GetLocalizedValue(statisticDescriptionData.TextFormat);

            // Both capacities get the research bonus first and the VIP bonus on top. This keeps
            // the current and reference values on the same scale.
            value = VipService.GetIncreasedStorageCapacity(ResearchService.GetIncreasedStorageCapacity(value));
            realMaxValue = VipService.GetIncreasedStorageCapacity(ResearchService.GetIncreasedStorageCapacity(realMaxValue));

            int numerator;
            int denominator;

            // On the info screen the bar shows the stored amount, rounded to a whole number,
            // against this level's boosted capacity. For example, 2500 stored of 10000 gives
            // "2500/10000" and 0.25. Other screens compare this level's capacity with the
            // reference level's capacity.
            if (screenType == ScreenType.EntityInfo)
            {
                numerator = (int)Mathf.RoundToInt((float)storageModel.Amount);
                denominator = value;
            }
            else
            {
                numerator = value;
                denominator = realMaxValue;
            }

            float progress = (float)numerator / (float)denominator;

            string innerText = string.Format("{0}/{1}", numerator.ToSpaceString(), denominator.ToSpaceString());
            buffer.Text = string.Format(textFormat, innerText);
            // Value is the boosted capacity on every screen, unlike ProductionCapacity, which
            // reports the numerator. Upgrade deltas are therefore always capacity changes.
            buffer.Value = (int)value;
            buffer.Progress = progress;
            buffer.SpritePath = statisticDescriptionData == null ? string.Empty : statisticDescriptionData.SpritePath;

            return true;
        }

        /// <summary>
        /// Gold and water training costs share this method. The statistic only selects the
        /// description and format. The cost is read at the given level and at level + 9 (next
        /// level) or + 10 (current level), with no clamp to a max key. Both pass through the
        /// training cost reduction. Progress is current over that later cost.
        /// </summary>
        protected bool TrainingCost(EntityStatisticType statistic, EntityType entityType, int level, InfoStatisticViewData buffer, bool isNextLevel, int entityID = -1)
        {
            UnitPriceData unitPriceData = UnitPriceDatas.GetByOwner(entityType);
            ArmyUnitTimeUpgradeImmutableModel timeDescription = UnitService.GetTimeDescriptionByEntityType(entityType);

            int value = CostService.GetReducedArmyTrainingCost(unitPriceData.GetPrice(level).Amount);
            int maxValue = CostService.GetReducedArmyTrainingCost(unitPriceData.GetPrice(isNextLevel ? level + TRAINING_COST_OFFSET : level + TRAINING_COST_OFFSET + 1).Amount);

            StatisticDescriptionData statisticDescriptionData = StatisticDescriptionDatas.GetByOwner(statistic);
            string textFormat = LocalizationModel.GetLocalizedValue(statisticDescriptionData.TextFormat);
            buffer.Progress = (float)value / (float)maxValue;
            buffer.Text = string.Format(textFormat, value.ToSpaceString());
            buffer.Value = value;
            buffer.SpritePath = statisticDescriptionData.SpritePath;

            return true;
        }

        /// <summary>
        /// The result does not depend on level: the unit's base training time is reduced by
        /// research, and the text adds the VIP reduction on top. Value stays the research-only
        /// figure. In an upgrade pair both levels therefore produce equal values.
        /// </summary>
        protected bool TrainingTime(EntityStatisticType statistic, EntityType entityType, int level, InfoStatisticViewData buffer, int entityID = -1)
        {
            ArmyUnitTimeUpgradeImmutableModel trainable = UnitService.GetTimeDescriptionByEntityType(entityType);
            float originTrainingTime = trainable.TrainingTimeSec;
            int reducedtime = ResearchService.GetReducedTrainingTime(trainable.TrainingTimeSec);
            int maxReducedTime = ResearchService.GetMaxReducedTrainingTime(trainable.TrainingTimeSec);

            StatisticDescriptionData statisticDescriptionData = StatisticDescriptionDatas.GetByOwner(statistic);
            string textFormat = LocalizationModel.GetLocalizedValue(statisticDescriptionData.TextFormat);
            string innerTime = TimeViewExtension.DisplayDecimalTime(VipService.GetReducedTrainingTime(reducedtime));
            buffer.Text = string.Format(textFormat, innerTime);
            // Progress starts at 1 and shifts by the gap to the maximum research reduction,
            // measured as a fraction of the base time. With a base of 100 s, a reduced time of 80
            // s and a max reduced time of 60 s, the bar reads 1 + (60 − 80)/100 = 0.8.
            buffer.Progress = 1f + (float)(maxReducedTime - reducedtime) / originTrainingTime;
            buffer.Value = reducedtime;
            // The sprite is only assigned when a description exists. Otherwise the buffer keeps
            // whatever sprite path it already had.
            if (statisticDescriptionData != null)
            {
                buffer.SpritePath = statisticDescriptionData.SpritePath;
            }
            return true;
        }

        /// <summary>
        /// Merges a current-level and a next-level buffer into one upgrade row. The delta between
        /// the two Values is rounded to one decimal and shown as "current + delta" or "current -
        /// delta". Equal values show the current value alone. For example, 500 and 560 become "500
        /// + 60". Both progress fractions are copied, so the view can draw the current bar and the
        /// next bar on one scale. Always returns true.
        /// </summary>
        protected bool GetUpgradeStatisticViewData(EntityStatisticType statistic, InfoStatisticViewData thisLevel, InfoStatisticViewData nextLevel, UpgradeStatisticViewData buffer)
        {
            string upgradeValue;
            if (nextLevel.Value > thisLevel.Value)
            {
                upgradeValue = string.Format("{0} + {1}", thisLevel.Value.ToSpaceString(), Math.Round(nextLevel.Value - thisLevel.Value, 1).ToSpaceString());
            }
            else if (nextLevel.Value < thisLevel.Value)
            {
                upgradeValue = string.Format("{0} - {1}", thisLevel.Value.ToSpaceString(), Math.Round(thisLevel.Value - nextLevel.Value, 1).ToSpaceString());
            }
            else
            {
                upgradeValue = string.Format("{0}", thisLevel.Value.ToSpaceString());
            }

            StatisticDescriptionData statisticDescriptionData = StatisticDescriptionDatas.GetByOwner(statistic);

            string text = string.Format(LocalizationModel.GetLocalizedValue(statisticDescriptionData.TextFormat), upgradeValue);


            buffer.ProgressCurrent = thisLevel.Progress;
            buffer.ProgressNext = nextLevel.Progress;

            // Training time ignores the formatted delta and reuses the current level's own text.
            // This keeps its time format, since that statistic's values never differ between
            // levels.
            switch (statistic)
            {
                case EntityStatisticType.TrainingTime:
                    {
                        buffer.Text = thisLevel.Text;
                        break;
                    }

                default:
                    {
                        buffer.Text = text;
                        break;
                    }
            }

            return true;
        }
        #endregion

    }
}
