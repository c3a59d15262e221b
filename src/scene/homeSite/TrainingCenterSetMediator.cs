/*
 * Every frame, turns the working flag of every registered training center on when at least one
 * troop contract is running, and off otherwise. It also removes a center's view when its entity
 * view is removed.
 */
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.homesite {
    using jalnemex.core.pools;

    public class TrainingCenterSetMediator : Mediator {
        [Inject] public TrainingCenterSetView View { get; set; }
        [Inject] public EntityViewRemovedSignal EntityViewRemovedSignal { get; set; }
        [Inject] public EntitySetViewEntityUpgradedSignal EntitySetViewEntityUpgradedSignal { get; set; }
        [Inject] public ContractService ContractService { get; set; }

        public override void OnRegister() {
            this.EntityViewRemovedSignal.AddListener(HandleEntityRemovedSignal);
        }

        public override void OnRemove() {
            this.EntityViewRemovedSignal.RemoveListener(HandleEntityRemovedSignal);
        }

        private void HandleEntityRemovedSignal(int entityID) {
            View.RemoveTrainingCenterView(entityID);
        }

        /// <summary>
        /// The pooled list is allocated and freed within each frame and only read in between.
        /// </summary>
        void Update() {
            var isWorking = false;
            var troopContracts = ListPool<Contract>.Allocate();
            this.ContractService.GetTroopContracts(troopContracts);
            
            for (int i = 0; i < troopContracts.Count; i++) {
                var troopContract = troopContracts[i];
                // OR keeps the flag set once any contract is Running, e.g. one running contract
                // among five gives true and none gives false.
                isWorking |= troopContract.State == ContractState.Running;
            }
            
            ListPool<Contract>.Free(ref troopContracts);
            this.View.SetWorking(isWorking);
        }
    }

}
