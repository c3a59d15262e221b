/*
 * Applies a speed-up token to the builder contract of the selected entity. It acts only when the
 * target is Entity, a contract exists, the player holds the token or uses FreeToken, and the
 * contract is running. In that case EndTime moves earlier by the token's seconds. Paid tokens are
 * consumed, saved, announced and reported to telemetry, while FreeToken is neither consumed nor
 * reported; the inventory view is refreshed in both cases.
 */
using System;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity;
using jalnemex.strategy.services;
using jalnemex.strategy.telemetry;
using jalnemex.strategy.vip;
using JetBrains.Annotations;
using strange.extensions.command.impl;

namespace jalnemex.strategy.speedUpToken
{
    [UsedImplicitly]
    public class SpeedUpTokenActivationRequestedOnEntityCommand : Command
    {
        [Inject] public EntityService EntityService { get; set; }
        [Inject] public ContractService ContractService { get; set; }
        [Inject] public SpeedUpTokenService SpeedUpTokenService { get; set; }
        [Inject] public SpeedUpTokenType SpeedUpTokenType { get; set; }
        [Inject] public SpeedUpTargetType SpeedUpTargetType { get; set; }
        [Inject] public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }
        [Inject] public SaveSpeedUpTokenInventorySignal SaveSpeedUpTokenInventorySignal { get; set; }
        [Inject] public SpeedUpTokenChangedSignal SpeedUpTokenChangedSignal { get; set; }
        [Inject] public SpeedUpTokenInvetoryController SpeedUpTokenInvetoryController { get; set; }
        [Inject] public VipService VipService { get; set; }
        [Inject] public telemetry.Telemetry Telemetry { get; set; }

        public override void Execute()
        {
            if (SpeedUpTargetType == SpeedUpTargetType.Entity)
            {
                var entityInstance = EntityService.GetSelectedInstance();

                if (entityInstance != null)
                {
                    // Only the first contract of a builder type for this entity is sped up.
                    Contract builderContract =
                        ContractService.GetFirstContractForEntity(entityInstance.ID,
                            ContractService.BuilderContractTypes);
                    if (builderContract != null)
                    {
                        var inventoryAmount = SpeedUpTokenService.GetInventoryAmount(SpeedUpTokenType);
                        // FreeToken skips the stock check because it is never taken from the
                        // inventory.
                        if (inventoryAmount > 0 || SpeedUpTokenType == SpeedUpTokenType.FreeToken)
                        {
                            float getResult = 0;
                            // FreeToken's length comes from the VIP service; other tokens use the
                            // Time from their description, in seconds.
                            if (SpeedUpTokenType == SpeedUpTokenType.FreeToken)
                            {
                                getResult = VipService.GetFreeFinishSeconds();
                            }
                            else
                            {
                                getResult = SpeedUpTokenService.GetDescription(SpeedUpTokenType).Time;
                            }

                            // A contract that is not running is left untouched, and no token is
                            // spent even though the checks above passed.
                            if (builderContract.State == ContractState.Running)
                            {
                                // For example, a token with Time 300 moves an end time that is 600
                                // seconds away to 300 seconds away.
                                builderContract.EndTime = builderContract.EndTime.Subtract(TimeSpan.FromSeconds(getResult));

                                // Only consumed tokens are reported to telemetry in this command.
                                if (SpeedUpTokenType != SpeedUpTokenType.FreeToken)
                                {
                                    SpeedUpTokenSetModel.Inventory[SpeedUpTokenType]--;

                                    SaveSpeedUpTokenInventorySignal.Dispatch();
                                    SpeedUpTokenChangedSignal.Dispatch(SpeedUpTokenType);
                                    Telemetry.UseSpeedupToken(SpeedUpTokenType, SpeedUpTargetType);
                                }
                                
                                SpeedUpTokenInvetoryController.UpdateViewData();
                            }
                        }
                    }
                }

                UnityEngine.Debug.Log("TODO SpeedUpTokenActivationRequestedCommand " + SpeedUpTokenType);
            }
        }
    }
}
