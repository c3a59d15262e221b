using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.services;

namespace jalnemex.strategy.contracts.controller
{
    /// <summary>
    /// Runs contracts through their states: starts their timers, finishes them when the time is
    /// up or on a speed-up, collects them into their effect on the game, cancels them, and starts
    /// queued troop contracts one after another.
    /// </summary>
    public class ContractController
    {
        [Inject] public ICrudRepository<Contract> Contracts { get; set; }
        [Inject] public ContractService ContractService { get; set; }
        [Inject] public SecondPassedSignal SecondPassedSignal { get; set; }

        [Inject] public ContractLaunchSignal ContractLaunchSignal { get; set; }
        [Inject] public ContractLaunchedSignal ContractLaunchedSignal { get; set; }
        [Inject] public ContractSpeedupSignal ContractSpeedupSignal { get; set; }
        [Inject] public ContractFinishedSignal ContractFinishedSignal { get; set; }
        [Inject] public ContractCollectSignal ContractCollectSignal { get; set; }
        [Inject] public ContractCollectingSignal ContractCollectingSignal { get; set; }
        [Inject] public ContractCollectedSignal ContractCollectedSignal { get; set; }
        [Inject] public ContractCancelingSignal ContractCancelingSignal { get; set; }
        [Inject] public ContractCanceledSignal ContractCanceledSignal { get; set; }
        [Inject] public ContractRemovedSignal ContractRemovedSignal { get; set; }
        [Inject] public ContractUpdatedSignal ContractUpdatedSignal { get; set; }
        [Inject] public ContractStateChangedSignal ContractStateChangedSignal { get; set; }

        [Inject] public ConstructEntitySignal ConstructEntitySignal { get; set; }
        [Inject] public UpgradeEntitySignal UpgradeEntitySignal { get; set; }
        [Inject] public RemoveObstacleSignal RemoveObstacleSignal { get; set; }
        [Inject] public CreateArmyUnitSignal CreateArmyUnitSignal { get; set; }
        [Inject] public UpgradeArmyEntityTypeSignal UpgradeArmyEntityTypeSignal { get; set; }
        [Inject] public UpgradeResearchTypeSignal UpgradeResearchTypeSignal { get; set; }
        [Inject] public CancelUpgradingEntitySignal CancelUpgradingEntitySignal { get; set; }
        [Inject] public CancelObstacleRemovalSignal CancelObstacleRemovalSignal { get; set; }

        [PostConstruct]
        public void PostConstruct()
        {
            // Listeners stay for the controller's lifetime; RemoveBindings detaches them.
            ContractLaunchSignal.AddListener(LaunchContract);
            ContractSpeedupSignal.AddListener(SpeedupContract);
            ContractCollectSignal.AddListener(CollectContract);
            SecondPassedSignal.AddListener(UpdateContracts);
        }

        public void RemoveBindings()
        {
            ContractLaunchSignal.RemoveListener(LaunchContract);
            ContractSpeedupSignal.RemoveListener(SpeedupContract);
            ContractCollectSignal.RemoveListener(CollectContract);
            SecondPassedSignal.RemoveListener(UpdateContracts);
        }

        /// <summary>
        /// The end of the last troop contract whose time ran out: the next queued one starts there.
        /// </summary>
        private System.DateTime troopTimeRanOut;

        /// <summary>
        /// The timer runs from now for the contract's Duration; a troop queued before the one ahead
        /// of it ran out starts where that one ended, so time away trains the whole queue.
        /// </summary>
        private void LaunchContract(Contract contract)
        {
            contract.State = ContractState.Running;
            contract.StartTime = ContractService.DateTimeNow();
            if (contract.Type == ContractType.TroopTraining && troopTimeRanOut > contract.Created && troopTimeRanOut < contract.StartTime)
            {
                contract.StartTime = troopTimeRanOut;
            }
            contract.EndTime = contract.StartTime.AddSeconds(contract.Duration);

            ContractLaunchedSignal.Dispatch(contract);
            DispatchChanged(contract);
        }

        /// <summary>
        /// Finishes the contract now. The signal may carry null when an entity has no builder
        /// contract; that is ignored.
        /// </summary>
        private void SpeedupContract(Contract contract)
        {
            if (contract == null)
            {
                return;
            }
            FinishContract(contract);
        }

        /// <summary>
        /// Once a second: running contracts whose time is up finish, finished contracts are
        /// collected as soon as they may be, and the next queued troop contract starts when none
        /// is training.
        /// </summary>
        private void UpdateContracts()
        {
            // Collecting takes contracts out of the repository, so a copy is walked.
            var contracts = ListPool<Contract>.Allocate();
            contracts.AddRange(Contracts.Items());

            for (int i = 0; i < contracts.Count; i++)
            {
                var contract = contracts[i];
                if (contract.State == ContractState.Running && ContractService.TimeLeftSeconds(contract) <= 0)
                {
                    if (contract.Type == ContractType.TroopTraining)
                    {
                        troopTimeRanOut = contract.EndTime;
                    }
                    FinishContract(contract);
                }
                else if (contract.State == ContractState.Finished && ContractService.CanAutoCollect(contract))
                {
                    ContractCollectSignal.Dispatch(contract);
                }
            }

            ListPool<Contract>.Free(ref contracts);

            StartNextTroopContract();
        }

        /// <summary>
        /// Troops train one at a time, in the order they were queued.
        /// </summary>
        private void StartNextTroopContract()
        {
            if (ContractService.AnyRunning(ContractType.TroopTraining))
            {
                return;
            }

            var troopContracts = ListPool<Contract>.Allocate();
            ContractService.GetTroopContracts(troopContracts);
            troopContracts.Sort(ContractCreatedComparerAscending.Default);

            Contract next = null;
            for (int i = 0; i < troopContracts.Count; i++)
            {
                if (troopContracts[i].State == ContractState.None)
                {
                    next = troopContracts[i];
                    break;
                }
            }

            ListPool<Contract>.Free(ref troopContracts);

            if (next != null)
            {
                ContractLaunchSignal.Dispatch(next);
                // One whose time has run out too finishes at once, and the next starts.
                if (ContractService.TimeLeftSeconds(next) <= 0)
                {
                    UpdateContracts();
                }
            }
        }

        /// <summary>
        /// Ends the timer now; the contract is then collected at once when it may be, otherwise it
        /// waits as Finished (troops waiting for housing space).
        /// </summary>
        private void FinishContract(Contract contract)
        {
            var now = ContractService.DateTimeNow();
            if (contract.State == ContractState.None)
            {
                contract.StartTime = now;
            }
            contract.EndTime = now;
            contract.State = ContractState.Finished;

            ContractFinishedSignal.Dispatch(contract);
            DispatchChanged(contract);

            if (ContractService.CanAutoCollect(contract))
            {
                ContractCollectSignal.Dispatch(contract);
            }
        }

        /// <summary>
        /// The contract stays in the repository while its effect runs, because the commands that
        /// apply it look it up (builder, refund and research end time); it is removed afterwards.
        /// </summary>
        private void CollectContract(Contract contract)
        {
            ContractCollectingSignal.Dispatch(contract);

            switch (contract.Type)
            {
                case ContractType.Building:
                    ConstructEntitySignal.Dispatch(contract.EntityId);
                    break;
                case ContractType.Upgrade:
                    UpgradeEntitySignal.Dispatch(contract.EntityId);
                    break;
                case ContractType.ObstacleRemoval:
                    RemoveObstacleSignal.Dispatch(contract.EntityId);
                    break;
                case ContractType.TroopTraining:
                    CreateArmyUnitSignal.Dispatch(contract.TargetEntity);
                    break;
                case ContractType.Research:
                    // A contract collected before it was ever launched is an instant upgrade.
                    bool instant = contract.State == ContractState.None;
                    if (contract.ContractSubType == (int)ResearchType.ArmyTroop)
                        UpgradeArmyEntityTypeSignal.Dispatch(contract.TargetEntity, instant);
                    else
                        UpgradeResearchTypeSignal.Dispatch((ResearchType)contract.ContractSubType, instant);
                    break;
            }

            contract.State = ContractState.Collected;
            Contracts.Remove(contract);

            ContractCollectedSignal.Dispatch(contract);
            ContractRemovedSignal.Dispatch(contract);
            DispatchChanged(contract);
        }

        /// <summary>
        /// Canceled is raised before the cancellation's effect runs, while the builder is still
        /// attached to the contract; the refund and the freeing of the builder look the contract
        /// up, so it is removed last.
        /// </summary>
        public void CancelContract(Contract contract)
        {
            ContractCancelingSignal.Dispatch(contract);

            contract.State = ContractState.Canceled;
            ContractCanceledSignal.Dispatch(contract);

            switch (contract.Type)
            {
                case ContractType.Upgrade:
                    CancelUpgradingEntitySignal.Dispatch(contract.EntityId);
                    break;
                case ContractType.ObstacleRemoval:
                    CancelObstacleRemovalSignal.Dispatch(contract.EntityId);
                    break;
            }

            Contracts.Remove(contract);

            ContractRemovedSignal.Dispatch(contract);
            DispatchChanged(contract);
        }

        private void DispatchChanged(Contract contract)
        {
            ContractUpdatedSignal.Dispatch(contract);
            ContractStateChangedSignal.Dispatch();
        }
    }
}
