/*
 * Builds labelled statistic rows for a description panel from static game data and hands them to a
 * view. SetDescriptionPanelViewData walks the DescriptionType list configured for an entity type,
 * and GetDescriptionPanelViewData dispatches each type to a Get* method. Each Get* method fills a
 * pooled row buffer with a localized label and a formatted value, or returns false to drop the
 * row. Offence, unit and projectile data are looked up by entity type, and projectile effects are
 * selected by level. Subclasses supply the entity type and level and call
 * SetDescriptionPanelViewData.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using jalnemex.core.pools;
    using strange.extensions.mediation.impl;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using jalnemex.strategy.entity;
    using jalnemex.core;
    using jalnemex.core.repositories;
    using strange.extensions.injector;
    using jalnemex.strategy.scene;
    using jalnemex.strategy.army;
    using jalnemex.strategy.services;
    using jalnemex.strategy.ai;
    using jalnemex.strategy.ai.targeting;
    using jalnemex.strategy.localization;
    using jalnemex.core.collections;
    using jalnemex.core.extensions;
    using jalnemex.strategy.entity.projectile;

public class BaseDescriptionPanelMediator : Mediator
{
    /// <summary>
    /// Input for one panel fill: the entity type selects the data records, and Level selects
    /// per-level projectile effects.
    /// </summary>
    protected struct GameData
    {
        public EntityType EntityType;
        public int Level;
        public int ID;
    }

    /// <summary>
    /// Scales BaseMovementSpeed for display; a base speed of 1.5 is shown as 15.
    /// </summary>
    private int _movementSpeedMultiplier = 10;

    [Inject]
    public IComponentRepository<DescriptionPanelData, EntityType> UnitStatisticPanelDatas { get; set; }
    [Inject]
    public GameEntityService GameEntityService { get; set; }
    [Inject]
    public ICrudRepository<UnitRuntimeData> UnitRuntimeDatas { get; set; }
    [Inject]
    public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }
    [Inject]
    public LocalizationModel LocalizationModel { get; set; }
    [Inject]
    public IComponentRepository<StatisticFormattingData, DescriptionType> StatisticFormattingDatas { get; set; }
    [Inject]
    public IComponentRepository<TargetDescriptionData, string> TargetDescriptionDatas { get; set; }
    [Inject]
    public ProjectileService ProjectileService { get; set; }
    [Inject]
    public IComponentRepository<OffenceData, EntityType> OffenceDatas { get; set; }
    [Inject]
    public IComponentRepository<UnitData, EntityType> UnitDatas { get; set; }

    /// <summary>
    /// Builds the rows, shows them, and then returns every row and the list to their pools. The
    /// view copies the strings into its text fields during SetViewData, so freeing afterwards is
    /// safe for the display. Rows keep the order of the configured list, and skipped rows close up,
    /// so the panel index follows the rows that were kept.
    /// </summary>
    protected bool SetDescriptionPanelViewData(GameData gameData, BaseDescriptionPanelView view)
    {
        DescriptionPanelData statisticPanelData = this.UnitStatisticPanelDatas.GetByOwner(gameData.EntityType);
        // The order of this list sets the order of the rows on screen.
        IList<DescriptionType> descriptionTypes = statisticPanelData.Statistics;

        List<DescriptionPanelViewData> descriptionViewData = ListPool<DescriptionPanelViewData>.Allocate();
        for (int i = 0; i < descriptionTypes.Count; i++)
        {
            DescriptionType descriptionType = descriptionTypes[i];
            // Each row buffer comes from a shared pool and may still hold text from an earlier use
            // until a Get* method overwrites it.
            DescriptionPanelViewData viewData = SharedPools.Default<DescriptionPanelViewData>().Allocate();
            if (!this.GetDescriptionPanelViewData(gameData, descriptionType, viewData))
            {
                // A rejected buffer goes back to the pool at once, so only accepted rows stay in
                // the list.
                SharedPools.Default<DescriptionPanelViewData>().Free(ref viewData);
                continue;
            }
            descriptionViewData.Add(viewData);
        }
        // This call must come before the rows are freed below, because the view reads their text
        // during it.
        view.SetViewData(descriptionViewData);

        for (int i = 0; i < descriptionViewData.Count; i++)
        {
            DescriptionPanelViewData viewData = descriptionViewData[i];
            SharedPools.Default<DescriptionPanelViewData>().Free(ref viewData);
        }
        ListPool<DescriptionPanelViewData>.Free(ref descriptionViewData);
        // Always reports true; rows that were skipped are not signalled to the caller.
        return true;
    }

    /// <summary>
    /// Maps each description type to its filler. Any other type, such as FavoriteTargetMultiplier,
    /// returns false and is not shown as a row.
    /// </summary>
    protected bool GetDescriptionPanelViewData(GameData gameData, DescriptionType descriptionType, DescriptionPanelViewData buffer)
    {
        switch (descriptionType)
        {
            case DescriptionType.FavoriteTarget: return this.GetFavoriteTarget(gameData, descriptionType, buffer);
            case DescriptionType.DamageType: return this.GetDamageType(gameData, descriptionType, buffer);
            case DescriptionType.Targets: return this.GetTargets(gameData, descriptionType, buffer);
            case DescriptionType.HousingSpace: return this.GetUnitHousingSpace(gameData, descriptionType, buffer);
            case DescriptionType.MovementSpeed: return this.GetUnitMovementSpeed(gameData, descriptionType, buffer);
            case DescriptionType.Range: return this.GetRange(gameData, descriptionType, buffer);
            case DescriptionType.TriggerRadius: return this.GetTriggerRadius(gameData, descriptionType, buffer);
            default: return false;
        }
    }

    /// <summary>
    /// Only the AnyTarget bits of PreferredTarget are kept, and a value covering all of AnyTarget
    /// is shown as TargetType.Any. When Multipliers has an entry for that result, the
    /// FavoriteTargetMultiplier format is used with the target name and multiplier as {0} and {1};
    /// otherwise the format takes only the name.
    /// </summary>
    protected bool GetFavoriteTarget(GameData gameData, DescriptionType descriptionType, DescriptionPanelViewData buffer)
    {
        OffenceData offenceData = this.GetOffenceData(gameData);
        TargetType favoriteTarget = offenceData.PreferredTarget;
        StatisticFormattingData statisticFormattingData = this.StatisticFormattingDatas.GetByOwner(descriptionType);
        // The label is taken from the FavoriteTarget entry before the format entry may be swapped
        // below, so the label stays the same in both branches.
        string statisticName = this.LocalizationModel.GetLocalizedValue(statisticFormattingData.StatisticName);

        // Bits outside AnyTarget are dropped before the lookup, so they never affect the name or
        // the multiplier key.
        TargetType favoriteTargetResult = favoriteTarget & TargetType.AnyTarget;

        favoriteTargetResult = (favoriteTargetResult & TargetType.AnyTarget) == TargetType.AnyTarget ? TargetType.Any : favoriteTargetResult;
        // Target descriptions are keyed by the enum value's ToString result.
        TargetDescriptionData descriptionText = this.TargetDescriptionDatas.GetByOwner(favoriteTargetResult.ToString());

        // Kept as the name when no description exists for that target value.
        string targetName = "Unknown";
        if (descriptionText != null)
        {
            targetName = this.LocalizationModel.GetLocalizedValueSafe(descriptionText.TargetName);
        }

        // The multiplier is looked up with the reduced value, so a collapsed value of Any needs an
        // entry under Any.
        if (!offenceData.Multipliers.IsNullOrEmpty() && offenceData.Multipliers.ContainsKey(favoriteTargetResult))
        {
            float multiplierValue = offenceData.Multipliers.TryGet(favoriteTargetResult);
            // Only the value format changes here; its format string receives both the name and the
            // multiplier.
            statisticFormattingData = this.StatisticFormattingDatas.GetByOwner(DescriptionType.FavoriteTargetMultiplier);
            buffer.LabelText = statisticName;
            buffer.ValueText = string.Format(this.LocalizationModel.GetLocalizedValueSafe(statisticFormattingData.StatisticValueFormat), targetName, multiplierValue);
        }
        else
        {
            buffer.LabelText = statisticName;
            buffer.ValueText = string.Format(this.LocalizationModel.GetLocalizedValueSafe(statisticFormattingData.StatisticValueFormat), targetName);
        }

        return true;
    }

    /// <summary>
    /// Names up to two target kinds taken from the AnyAltitude bits of the offence TargetType.
    /// </summary>
    protected bool GetTargets(GameData gameData, DescriptionType descriptionType, DescriptionPanelViewData buffer)
    {
        StatisticFormattingData statisticFormattingData = this.StatisticFormattingDatas.GetByOwner(descriptionType);
        string statisticName = this.LocalizationModel.GetLocalizedValue(statisticFormattingData.StatisticName);
        OffenceData offenceData = this.GetOffenceData(gameData);
        TargetType targets = offenceData.TargetType;

        List<TargetType> allTargetTypes = ListPool<TargetType>.Allocate();
        // Only the AnyAltitude bits are expanded into the pooled list.
        EnumTools.Default.GetValues(targets & TargetType.AnyAltitude, allTargetTypes);
        // None entries are removed so they never become a target name.
        allTargetTypes.Remove((TargetType x) => x == TargetType.None);

        // Stays as the description when no target kind is left after filtering.
        string targetDescription = "ERRAR";
        if (!allTargetTypes.IsNullOrEmpty())
        {
            // Only the first two entries are named; if more are present, the rest are not shown.
            TargetType targetType = allTargetTypes[0];
            TargetDescriptionData targetDescriptionData = this.TargetDescriptionDatas.GetByOwner(targetType.ToString());
            string targetName = this.LocalizationModel.GetLocalizedValueSafe(targetDescriptionData.TargetName);

            if (allTargetTypes.Count > 1)
            {
                TargetType targetType2 = allTargetTypes[1];
                TargetDescriptionData targetDescriptionData2 = this.TargetDescriptionDatas.GetByOwner(targetType2.ToString());
                string targetName2 = this.LocalizationModel.GetLocalizedValueSafe(targetDescriptionData2.TargetName);

                // Two kinds are joined as "first & second".
                targetDescription = string.Format("{0} & {1}", targetName, targetName2);
            }
            else
            {
                targetDescription = targetName;
            }
        }

        buffer.ValueText = string.Format(this.LocalizationModel.GetLocalizedValueSafe(statisticFormattingData.StatisticValueFormat), targetDescription);
        buffer.LabelText = statisticName;
        // The pooled list is returned after the last use of its entries.
        ListPool<TargetType>.Free(ref allTargetTypes);
        return true;
    }

    /// <summary>
    /// Shows the level's projectile trigger range as "min - max", e.g. RangeMin 2 and RangeMax 8
    /// give "2 - 8". The row is skipped when no range is available.
    /// </summary>
    protected bool GetRange(GameData gameData, DescriptionType descriptionType, DescriptionPanelViewData buffer)
    {
        StatisticFormattingData statisticFormattingData = this.StatisticFormattingDatas.GetByOwner(descriptionType);
        string statisticName = this.LocalizationModel.GetLocalizedValueSafe(statisticFormattingData.StatisticName);
        // Yields null when the level's projectile effect does not implement IHaveTriggerRange,
        // which drops the row.
        IHaveTriggerRange triggerRange = this.GetProjectileRange(gameData);
        if (triggerRange == null)
        {
            return false;
        }
        string description = string.Format("{0} - {1}", triggerRange.RangeMin, triggerRange.RangeMax);

        buffer.ValueText = string.Format(this.LocalizationModel.GetLocalizedValueSafe(statisticFormattingData.StatisticValueFormat), description);
        buffer.LabelText = statisticName;
        return true;
    }

    /// <summary>
    /// Shows the damage type of the level's damage effect, formatted with the enum's default text.
    /// </summary>
    protected bool GetDamageType(GameData gameData, DescriptionType descriptionType, DescriptionPanelViewData buffer)
    {
        StatisticFormattingData statisticFormattingData = this.StatisticFormattingDatas.GetByOwner(descriptionType);
        string statisticName = this.LocalizationModel.GetLocalizedValueSafe(statisticFormattingData.StatisticName);
        // A null effect for this level drops the row.
        ProjectileDamageEffect damageEffect = this.GetDamageEffect(gameData);
        if (damageEffect == null)
        {
            return false;
        }
        DamageType damageType = damageEffect.DamageType;

        buffer.ValueText = string.Format(this.LocalizationModel.GetLocalizedValueSafe(statisticFormattingData.StatisticValueFormat), damageType);
        buffer.LabelText = statisticName;
        return true;
    }

    /// <summary>
    /// Shows the EffectRadius of the level's damage effect; with no damage effect the row is
    /// skipped.
    /// </summary>
    protected bool GetTriggerRadius(GameData gameData, DescriptionType descriptionType, DescriptionPanelViewData buffer)
    {
        StatisticFormattingData statisticFormattingData = this.StatisticFormattingDatas.GetByOwner(descriptionType);
        string statisticName = this.LocalizationModel.GetLocalizedValueSafe(statisticFormattingData.StatisticName);
        ProjectileDamageEffect damageEffect = this.GetDamageEffect(gameData);
        if (damageEffect == null)
        {
            return false;
        }
        float statisticValue = damageEffect.EffectRadius;

        buffer.ValueText = string.Format(this.LocalizationModel.GetLocalizedValueSafe(statisticFormattingData.StatisticValueFormat), statisticValue);
        buffer.LabelText = statisticName;
        return true;
    }


    /// <summary>
    /// Shows the unit's HousingSpace, or drops the row when the type has no UnitData.
    /// </summary>
    protected bool GetUnitHousingSpace(GameData gameData, DescriptionType descriptionType, DescriptionPanelViewData buffer)
    {
        StatisticFormattingData housingSpaceFormattingData = this.StatisticFormattingDatas.GetByOwner(descriptionType);
        string statisticName = this.LocalizationModel.GetLocalizedValueSafe(housingSpaceFormattingData.StatisticName);
        UnitData unitData = this.GetUnitData(gameData);
        if(unitData == null)
        {
            return false;
        }
        int housingSpace = unitData.HousingSpace;
        buffer.LabelText = statisticName;
        buffer.ValueText = string.Format(this.LocalizationModel.GetLocalizedValueSafe(housingSpaceFormattingData.StatisticValueFormat), housingSpace);
        return true;
    }

    /// <summary>
    /// Shows BaseMovementSpeed multiplied by _movementSpeedMultiplier, and drops the row when the
    /// type has no UnitData.
    /// </summary>
    protected bool GetUnitMovementSpeed(GameData gameData, DescriptionType descriptionType, DescriptionPanelViewData buffer)
    {
        StatisticFormattingData movementSpeedFormattingData = this.StatisticFormattingDatas.GetByOwner(descriptionType);
        string statisticName = this.LocalizationModel.GetLocalizedValueSafe(movementSpeedFormattingData.StatisticName);
        UnitData unitData = this.GetUnitData(gameData);
        if (unitData == null)
        {
            return false;
        }
        // Example: BaseMovementSpeed 2.4 times 10 gives 24, which is then placed into the
        // localized format.
        float movementSpeed = unitData.BaseMovementSpeed * this._movementSpeedMultiplier;
        buffer.LabelText = statisticName;
        buffer.ValueText = string.Format(this.LocalizationModel.GetLocalizedValueSafe(movementSpeedFormattingData.StatisticValueFormat), movementSpeed);
        return true;
    }

    /// <summary>
    /// Offence data is keyed only by entity type, so every level reads the same record.
    /// </summary>
    protected OffenceData GetOffenceData(GameData gameData)
    {
        OffenceData offenceData = this.OffenceDatas.GetByOwner(gameData.EntityType);
        return offenceData;
    }

    /// <summary>
    /// Resolves the projectile from the offence data, then its damage effect at gameData.Level; the
    /// projectile service decides what the level selects.
    /// </summary>
    protected ProjectileDamageEffect GetDamageEffect(GameData gameData)
    {
        OffenceData offenceData = this.GetOffenceData(gameData);
        ProjectileImmutableModel projectileImmutableModel = this.ProjectileService.GetDescription(offenceData.ProjectileType);
        ProjectileDamageEffect damageEffect = this.ProjectileService.GetDamageEffect(projectileImmutableModel, gameData.Level);
        return damageEffect;
    }

    /// <summary>
    /// Uses gameData.Level as the key into the projectile's effect collection.
    /// </summary>
    protected IHaveTriggerRange GetProjectileRange(GameData gameData)
    {
        OffenceData offenceData = this.GetOffenceData(gameData);
        ProjectileImmutableModel projectileImmutableModel = this.ProjectileService.GetDescription(offenceData.ProjectileType);
        IProjectileEffect projectileEffect = projectileImmutableModel.ProjectileEffects.TryGet(gameData.Level);
        // The as-cast gives null both for a missing effect and for an effect without a trigger
        // range.
        IHaveTriggerRange triggerRange = projectileEffect as IHaveTriggerRange;

        return triggerRange;
    }

    /// <summary>
    /// Unit data is keyed only by entity type, so the level does not affect housing space or
    /// movement speed.
    /// </summary>
    protected UnitData GetUnitData(GameData gameData)
    {
        UnitData unitData = this.UnitDatas.GetByOwner(gameData.EntityType);
        return unitData;
    }
}
}
