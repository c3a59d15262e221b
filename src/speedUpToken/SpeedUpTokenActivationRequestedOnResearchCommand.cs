/*
 * Applies a speed-up token to the current research contract. It needs the Research target, some
 * selected entity, a current research contract, stock of the token or FreeToken, and a running
 * contract. When all hold, EndTime moves earlier by the token's seconds. Paid tokens are consumed,
 * saved and announced, and every use, FreeToken included, is reported and refreshes the inventory
 * view.
 */
using System;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.telemetry;
using jalnemex.strategy.vip;
using JetBrains.Annotations;
using strange.extensions.command.impl;

namespace jalnemex.strategy.speedUpToken
{
    [UsedImplicitly]
    public class SpeedUpTokenActivationRequestedOnResearchCommand : Command
    {
        [Inject] public EntityService EntityService { get; set; }
        [Inject] public VipService VipService { get; set; }
        [Inject] public telemetry.Telemetry Telemetry { get; set; }
        [Inject] public ResearchService ResearchService { get; set; }
        [Inject] public SpeedUpTokenService SpeedUpTokenService { get; set; }
        [Inject] public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }
        [Inject] public SaveSpeedUpTokenInventorySignal SaveSpeedUpTokenInventorySignal { get; set; }
        [Inject] public SpeedUpTokenChangedSignal SpeedUpTokenChangedSignal { get; set; }
        [Inject] public SpeedUpTokenType SpeedUpTokenType { get; set; }
        [Inject] public SpeedUpTargetType SpeedUpTargetType { get; set; }
        [Inject] public SpeedUpTokenInvetoryController SpeedUpTokenInvetoryController { get; set; }

        public override void Execute()
        {
            if (SpeedUpTargetType == SpeedUpTargetType.Research)
            {
                var entityInstance = EntityService.GetSelectedInstance();
                // The selected entity is only checked for presence; the contract comes from
                // ResearchService.GetCurrentResearch, not from that entity.
                if (entityInstance != null)
                {
                    Contract researchContract = ResearchService.GetCurrentResearch();


                    if (researchContract != null)
                    {
                        var tokenValue = SpeedUpTokenService.GetInventoryAmount(SpeedUpTokenType);
                        // FreeToken needs no stock because it is never taken from the inventory.
                        if (tokenValue > 0 || SpeedUpTokenType == SpeedUpTokenType.FreeToken)
                        {
                            float getResult = 0;
                            // FreeToken's seconds come from the VIP service; other tokens use
                            // their description's Time.
                            if (SpeedUpTokenType == SpeedUpTokenType.FreeToken)
                            {
                                getResult = VipService.GetFreeFinishSeconds();
                            }
                            else
                            {
                                getResult = SpeedUpTokenService.GetDescription(SpeedUpTokenType).Time;
                            }

                            // Nothing changes and no token is spent unless the research is
                            // running.
                            if (researchContract.State == ContractState.Running)
                            {
                                // For example, a token with Time 600 turns a research that ends in
                                // 900 seconds into one that ends in 300.
                                researchContract.EndTime = researchContract.EndTime.Subtract(TimeSpan.FromSeconds(getResult));
                                if (SpeedUpTokenType != SpeedUpTokenType.FreeToken)
                                {
                                    SpeedUpTokenSetModel.Inventory[SpeedUpTokenType]--;

                                    SaveSpeedUpTokenInventorySignal.Dispatch();
                                    SpeedUpTokenChangedSignal.Dispatch(SpeedUpTokenType);
                                }
                                // Unlike the entity command, telemetry here also records FreeToken
                                // use.
                                Telemetry.UseSpeedupToken(SpeedUpTokenType, SpeedUpTargetType);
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
