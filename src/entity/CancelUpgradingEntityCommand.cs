/*
 * Cancels an entity's running upgrade and refunds part of its cost. It looks up the entity and its
 * first Upgrade contract, and acts only when both are found. It takes the refund from the upgrade
 * config and the cost service, then dispatches it. The entity then goes back to idle and the
 * cancellation is announced. The contract's start time is compared with the VIP subscription end,
 * which decides whether the subscriber price is used to compute the refund.
 */
using System.Collections.Generic;
using jalnemex.core.collections;
using jalnemex.core.repositories;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.controller;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.purchases.controller;
using jalnemex.strategy.services;
using jalnemex.strategy.vip;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public class CancelUpgradingEntityCommand : Command
    {
        [Inject]
        public EntitySetModel                    EntitySetModel              { get; set; }

        [Inject]
        public ResearchService                   ResearchService             { get; set; }

        [Inject]
        public VipService                        VipService                  { get; set; }

        [Inject]
        public CostService                       CostService                 { get; set; }

        [Inject]
        public RefundPurchaseSignal              RefundPurchaseSignal        { get; set; }
        
        [Inject]
        public ExecuteEntityStateTransitionSignal ExecuteEntityStateTransitionSignal         { get; set; }
        
        [Inject]
        public jalnemex.strategy.entity.upgrade.EntityUpgradeCanceledSignal  EntityUpgradeCanceledSignal             { get; set; }

        /// <summary>
        /// The int injected with the command, used as the ID of the entity whose upgrade is
        /// cancelled.
        /// </summary>
        [Inject]
        public int                               EntityID                    { get; set; }
        
        [Inject]
        public ICrudRepository<Contract>         Contracts                   { get; set; }
        
        [Inject]
        public ContractService                   ContractService             { get; set; }

        [Inject]
        public jalnemex.strategy.entity.upgrade.EntityUpgradeService EntityUpgradeService { get; set; }

        public override void Execute()
        {
            var entity             = EntitySetModel.GetEntityModelByID(EntityID);
            var activeContract     = ContractService.GetFirstContractForEntity(EntityID, new List<ContractType>{ContractType.Upgrade});
            
            // If either lookup returns null the command does nothing: no refund, no state change
            // and no signal.
            if (activeContract != null && entity != null)
            {
                var config             = EntityUpgradeService.GetUpgradeConfigEntry(entity.Type);
                float refundedPart     = config.RefundedPart;
                // A contract that started before the subscription end time is priced with the
                // subscriber reduction, so the refund base matches that price.
                bool isSubscribed  = activeContract.StartTime < VipService.GetSubscriptionEndTime();

                // Refund is taken from the price paid for the next level, rounded up. For
                // example, a reduced price of 1000 with RefundedPart 0.5 refunds 500.
                var refundAmount       = Mathf.CeilToInt(CostService.GetReducedBuildingCost(config.Price.TryGet(entity.Level + 1), isSubscribed) * refundedPart);
                // The refund uses the same currency as the upgrade price in the config.
                var refundCurrencyType = config.CurrencyType;
                
                //givve refund
                var refund             = new Refund(refundCurrencyType,refundAmount);
                RefundPurchaseSignal.Dispatch(refund);
                
                // The refund is dispatched first, then the idle transition, then the cancellation
                // signal, so listeners of the last signal see the entity already moving to idle.
                ExecuteEntityStateTransitionSignal.Dispatch(EntityID, EntityCommandType.ToIdle);
                EntityUpgradeCanceledSignal.Dispatch(EntityID);
            }
        }
    }
}
