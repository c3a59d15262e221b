/*
 * Shows how many builders are free out of the total, and opens the resource shop when the panel's
 * add button is pressed. The mediator reads both counts from the builder service and writes them
 * to the view once on register. It refreshes them after any of four signals that can change
 * builder availability: unit added, contract launched, builder freed and contract collected.
 * OnRemove undoes every subscription that OnRegister made, so that a removed mediator stops
 * receiving signals.
 */
using jalnemex.strategy.localization;
using jalnemex.strategy.services;
using jalnemex.strategy.currency;
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.contracts;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.army.controller;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class BuilderPanelMediator : Mediator
    {
        [Inject]
        public BuilderPanelView View { get; set; }

        [Inject]
        public UnitAddedSignal UnitAddedSignal { get; set; }

        [Inject]
        public BuilderService BuilderService { get; set; }

        [Inject]
        public ContractLaunchSignal ContractLaunchSignal { get; set; }

        [Inject]
        public BuilderFreedSignal BuilderFreedSignal { get; set; }

        [Inject]
        public ContractCollectedSignal ContractCollectedSignal { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        /// <summary>
        /// Hooks the view's button event before the first refresh, then draws the current counts so
        /// the panel is correct before any signal arrives.
        /// </summary>
        public override void OnRegister()
        {
            View.AddButtonClicked += HandleAddButtonClicked;
            UpdateViewData();
            UnitAddedSignal.AddListener(OnUnitAdded);
            ContractLaunchSignal.AddListener(OnContractLaunched);
            BuilderFreedSignal.AddListener(HandleBuilderFreedSignal);
            ContractCollectedSignal.AddListener(OnContractCollected);
        }

        /// <summary>
        /// Each signal handler ignores its payload and re-reads both counts from the service, so
        /// the order in which signals arrive does not matter.
        /// </summary>
        private void HandleBuilderFreedSignal()
        {
            UpdateViewData();
        }

        void OnContractCollected(Contract contract)
        {
            UpdateViewData();
        }

        void OnContractLaunched(Contract contract)
        {
            UpdateViewData();
        }

        void OnUnitAdded(int i)
        {
            UpdateViewData();
        }

        /// <summary>
        /// Both counts come from the service at the same moment, so the free count and the total
        /// shown together belong to the same state.
        /// </summary>
        void UpdateViewData()
        {
            int free = BuilderService.GetFreeBuilderCount();
            int total = BuilderService.GetTotalBuilderCount();
            View.SetBuilderAmounts(free, total);
        }

        /// <summary>
        /// Mirrors OnRegister one for one; a subscription added there without a removal here would
        /// keep calling into this mediator after it is removed.
        /// </summary>
        public override void OnRemove()
        {
            View.AddButtonClicked -= HandleAddButtonClicked;
            UnitAddedSignal.RemoveListener(OnUnitAdded);
            ContractLaunchSignal.RemoveListener(OnContractLaunched);
            BuilderFreedSignal.RemoveListener(HandleBuilderFreedSignal);
            ContractCollectedSignal.RemoveListener(OnContractCollected);
        }

        /// <summary>
        /// The add button does not add a builder directly; it switches the UI controller to the
        /// resource shop state.
        /// </summary>
        private void HandleAddButtonClicked()
        {
            UIController.Show(UserInterfaceStateType.ShopResource);
        }
    }
}
