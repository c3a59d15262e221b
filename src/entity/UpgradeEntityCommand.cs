/*
 * Completes an upgrade for the entity named by EntityID. It raises the level, capped at the
 * highest key of the upgrade price table, sends the entity to idle and announces the upgrade. It
 * then records telemetry and plays a sound. Unless a wall row upgrade is in progress, it grants
 * power, and last it asks for a homesite update. An unknown ID does nothing.
 */
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.strategy.alerts;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.experience;
using jalnemex.strategy.http;
using jalnemex.strategy.power;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.sound;
using jalnemex.strategy.telemetry;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public class UpgradeEntityCommand : Command
    {
        [Inject] public EntityService            EntityService            { get; set; }
        [Inject] public EntityInfoViewSetModel   EntityInfoViewSetModel   { get; set; }
        [Inject] public EntityUpgradedSignal     EntityUpgradedSignal     { get; set; }
        [Inject] public CalculateTimeToExperienceSignal CalculateTimeToExperienceSignal { get; set; }
        [Inject] public ExecuteEntityStateTransitionSignal ExecuteEntityStateTransitionSignal { get; set; }
        [Inject] public PlaySoundTypeSignal             PlaySoundTypeSignal             { get; set; }
        [Inject] public HttpService                     HttpService                     { get; set; }
        [Inject] public Telemetry Telemetry { get; set; }
        [Inject] public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }
        [Inject] public AddPowerAmountSignal AddPowerAmountSignal { get; set; }
        [Inject] public PowerService         PowerService         { get; set; }
        [Inject] public int                  EntityID             { get; set; }
        [Inject] public EntityUpgradeService EntityUpgradeService { get; set; }

        public override void Execute()
        {
            Debug.Log("UpgradeEntityCommand");
            EntityMutableModel model = EntityService.GetInstance(EntityID);
            if (model != null)
            {
                EntityType entityType = model.Type;
                UpgradeConfigEntry config = EntityUpgradeService.GetUpgradeConfigEntry(entityType);
                EntityInfoViewImmutableModel entityInfoModel = EntityInfoViewSetModel.EntityInfoViewDescriptions.TryGet(entityType);

                // The cap is the largest level key in Price. If the keys are 1–5, level 3 becomes
                // 4 and level 5 stays 5.
                int max = config.Price.GetMaxKey();
                float currentLvlUpTime = config.GetUpgradeTimeInSeconds(model.Level);

                model.Level = Mathf.Min(model.Level + 1, max);

                ExecuteEntityStateTransitionSignal.Dispatch(model.ID, EntityCommandType.ToIdle);
                // Listeners of EntityUpgradedSignal already see the raised level, because it was
                // set above.
                EntityUpgradedSignal.Dispatch(model.ID);

                // Telemetry records the new level, not the old one.
                Telemetry.EventUpgradeBuilding(model.Type, model.Level);

                PlaySoundTypeSignal.Dispatch(UISoundType.BuildingReady);
                
                if (!EntityService.IsWallRowUpgradingInProcess())
                {
                    // The amount is the entity's full power at its new level, as given by
                    // PowerService. The message uses the display name from the entity info
                    // descriptions.
                    AddPowerAmountSignal.Dispatch($"{entityInfoModel.NameText} upgrade completed", PowerService.GetEntityPowerAtLevel(entityType, model.Level));
                }
                
                // Sent after every local change, so the update reflects the new level.
                HttpService.Request("update_homesite");
            }
        }
    }

    public class UpgradeEntitySignal : Signal<int>
    {
    }
}
