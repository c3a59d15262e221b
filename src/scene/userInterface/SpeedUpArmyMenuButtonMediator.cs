/*
 * This mediator shows the army speed-up menu button only while the troop contracts still need more
 * time than the VIP free-finish allowance. Visibility is recomputed on register and on every
 * contract state change. A click points the speed-up token selection at troops and opens the token
 * inventory.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using jalnemex.strategy.contracts.controllers;
    using jalnemex.strategy.services;
    using jalnemex.strategy.speedUpToken;
    using jalnemex.strategy.vip;
    using strange.extensions.mediation.impl;

    public class SpeedUpArmyMenuButtonMediator : Mediator
    {
        [Inject]
        public SpeedUpArmyMenuButtonView View { get; set; }

        [Inject]
        public ContractService ContractService { get; set; }

        [Inject]
        public VipService VipService { get; set; }

        [Inject]
        public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }

        [Inject]
        public SpeedUpTokenInvetoryController SpeedUpTokenInvetoryController { get; set; }
        
        [Inject]
        public ContractStateChangedSignal ContractStateChangedSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // Visibility is set before subscribing, so the button starts correct without waiting
            // for a contract change.
            UpdateButton();
            View.Clicked += OnClicked;
            ContractStateChangedSignal.AddListener(UpdateButton);
        }

        public override void OnRemove()
        {
            View.Clicked -= OnClicked;
            ContractStateChangedSignal.RemoveListener(UpdateButton);
            base.OnRemove();
        }

        private void OnClicked()
        {
            // The target is set before ShowView, so the inventory opens already aimed at troops.
            SpeedUpTokenSetModel.Target = SpeedUpTargetType.Troops;
            SpeedUpTokenInvetoryController.ShowView();
        }

        private void UpdateButton()
        {
            float remainingTime = ContractService.GetTroopContractsTime();
            // For example, with a 300-second allowance, 900 seconds remaining shows the button and
            // 200 seconds hides it. The signal listener stays registered while hidden, so the
            // button can reappear.
            View.SetVisibility(remainingTime > VipService.GetFreeFinishSeconds());
        }
    }
}
