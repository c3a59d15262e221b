/*
 * Fills the per-currency hint popups with localized text and current figures, namely storage
 * capacity and production rate. On register it first hands the view three localized format
 * strings, then fills every currency in the view's display order. After that it refreshes single
 * currencies when storage capacity changes, when an entity is constructed, when an upgrade
 * contract is collected, or when the view asks for a refresh just before a hint is toggled. The
 * capacity comes from the storage model and the production rate from the collector service.
 */
using jalnemex.strategy.localization;
using jalnemex.strategy.services;
using jalnemex.strategy.currency;
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.entity.builder;
using System.Collections.Generic;
using jalnemex.strategy.contracts;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class CurrencyHintPanelMediator : Mediator
    {
        [Inject]
        public CurrencyHintPanelView View { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        [Inject]
        public CollectorService CollectorService { get; set; }

        [Inject]
        public LocalizationModel LocalizationModel { get; set; }

        [Inject]
        public StorageCapacityChangedSignal StorageCapacityChangedSignal { get; set; }

        [Inject]
        public EntityConstructedSignal EntityConstructedSignal { get; set; }

        [Inject]
        public ContractCollectedSignal ContractCollectedSignal { get; set; }

        /// <summary>
        /// The formats must be set before SetCurrencyAmounts runs, because each hint formats its
        /// numbers with the format it holds at the moment the numbers are written.
        /// </summary>
        public override void OnRegister()
        {
            View.SetFormats(
                LocalizationModel.GetLocalizedValue(LocalizationTermType.MaxCLN__0_),
                LocalizationModel.GetLocalizedValue(LocalizationTermType.Production_per_hourCLN__0_),
                LocalizationModel.GetLocalizedValue(LocalizationTermType.In_TreasuryCLN__0_)
            );
            SetCurrencyAmounts(CurrencySetModel.CurrencyInstances);
            StorageCapacityChangedSignal.AddListener(StorageCapacityChange);
            ContractCollectedSignal.AddListener(OnContractCollected);
            // The compiler picks whichever OnContractCollected overload matches this signal's
            // parameter type, so constructed entities can take the entity-id path.
            EntityConstructedSignal.AddListener(OnContractCollected);
            // The view raises this just before it toggles a hint, so the figures are current when
            // the hint appears.
            View.UpdateMaxStorage += HandleCurrencyAmountChanged;
        }

        /// <summary>
        /// Only upgrade contracts trigger a refresh, since an upgrade can change an entity's
        /// capacity or production; every other contract type is ignored.
        /// </summary>
        void OnContractCollected(Contract contract)
        {
            if (contract.Type == ContractType.Upgrade)
            {
                HandleEntitySetViewEntityUpgradedSignal(contract.EntityId);
            }
        }

        public override void OnRemove()
        {
            StorageCapacityChangedSignal.RemoveListener(StorageCapacityChange);
            ContractCollectedSignal.RemoveListener(OnContractCollected);
            EntityConstructedSignal.RemoveListener(OnContractCollected);
        }

        void OnContractCollected(int entityID)
        {
            HandleEntitySetViewEntityUpgradedSignal(entityID);
        }

        /// <summary>
        /// Maps the entity to the currency it collects, then refreshes that one currency's hint
        /// rather than all of them.
        /// </summary>
        private void HandleEntitySetViewEntityUpgradedSignal(int entityID)
        {
            var instanceCurrencyType = CollectorService.GetCurrencyType(entityID);
            // Entities that produce no currency yield None and are skipped.
            if (instanceCurrencyType != CurrencyType.None)
            {
                HandleCurrencyAmountChanged(instanceCurrencyType);
            }
        }

        /// <summary>
        /// Walks the view's display order, so only currencies that have a hint slot get figures.
        /// </summary>
        private void SetCurrencyAmounts(Dictionary<CurrencyType, CurrencyMutableModel> currencyModels)
        {
            var currencyDisplayOrder = View.CurrencyDisplayOrder;
            for (int i = 0; i < currencyDisplayOrder.Count; i++)
            {
                HandleCurrencyAmountChanged(currencyDisplayOrder[i]);
            }
        }

        void StorageCapacityChange(CurrencyType currencyType, int amount)
        {
            var currency = CurrencySetModel.GetCurrencyInstanceByType(currencyType);
            HandleCurrencyAmountChanged(currencyType);
        }

        /// <summary>
        /// Capacity is summed over the storages and the production rate over the collectors for
        /// this currency; the treasury slot receives the literal 0.
        /// </summary>
        private void HandleCurrencyAmountChanged(CurrencyType currencyType)
        {
            View.SetCurrency(currencyType, StorageSetModel.GetCombinedCapacity(currencyType),
                CollectorService.GetCombinedProductionRate(currencyType), 0
            );
        }
    }
}
