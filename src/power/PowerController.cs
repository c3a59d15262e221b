/*
 * Keeps the player's power in StatisticsModel and queues PowerData entries for display.
 * PostConstruct subscribes five handlers, and RemoveBindings removes the same five.
 * CalculateTotalPower recomputes everything from scratch from buildings, troops and research.
 * AddPower and GivePowerForConstruction add power step by step instead. Wall constructions raise
 * Power at once, but their display entry waits on a delay that restarts with each wall, so a burst
 * of walls produces one combined entry.
 */
using System.Collections.Generic;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.strategy.missions;
using jalnemex.strategy.config;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;

using DG.Tweening;

namespace jalnemex.strategy.power
{
    //----------------------------------------------------------------------
    // Power controller.
    //----------------------------------------------------------------------
    public class PowerController
    {
        [Inject] public RecalculatePowerAmountSignal RecalculatePowerAmountSignal { get; set; }
        [Inject] public TutorialFinishedSignal TutorialFinishedSignal { get; set; }
        [Inject] public ShowPowerPopupSignal ShowPowerPopupSignal { get; set; }
        [Inject] public AddPowerAmountSignal AddPowerAmountSignal { get; set; }
        [Inject] public StatisticsModel StatisticsModel { get; set; }
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public ResearchService ResearchService { get; set; }
        [Inject] public UnitService UnitService { get; set; }
        [Inject] public PowerService PowerService { get; set; }
        [Inject] public EntityConstructedSignal EntityConstructedSignal { get; set; }
        [Inject] public EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }
        [Inject] public CancelEntityPurchaseSignal CancelEntityPurchaseSignal { get; set; }
        [Inject] public Config Config { get; set; }

        /// <summary>
        /// AddPower and the wall batch append here, and ClearPowerAfterTutorial empties it.
        /// </summary>
        public List<PowerData> DisplayPowerData = new List<PowerData>();
        private Sequence _sequence;
        /// <summary>
        /// Holds wall entries waiting for the delayed sequence to merge them into one display
        /// entry.
        /// </summary>
        private readonly List<PowerData> _tempData = new List<PowerData>();

        /// <summary>
        /// Strange runs this after injection, so every signal property is set before the listeners
        /// are added.
        /// </summary>
        [PostConstruct]
        private void PostConstruct()
        {
            RecalculatePowerAmountSignal.AddListener(CalculateTotalPower);
            AddPowerAmountSignal.AddListener(AddPower);
            CancelEntityPurchaseSignal.AddListener(ResetPowerDelay);
            EntityConstructedSignal.AddListener(GivePowerForConstruction);
            TutorialFinishedSignal.AddListener(ClearPowerAfterTutorial);
        }

        public void RemoveBindings()
        {
            RecalculatePowerAmountSignal.RemoveListener(CalculateTotalPower);
            AddPowerAmountSignal.RemoveListener(AddPower);
            CancelEntityPurchaseSignal.RemoveListener(ResetPowerDelay);
            EntityConstructedSignal.RemoveListener(GivePowerForConstruction);
            TutorialFinishedSignal.RemoveListener(ClearPowerAfterTutorial);
        }
        
        //=============== Calculate power ===============//
        
        public void CalculateTotalPower()
        {
            var totalPower = CalculateBuildingPower() + CalculateTroopPower() + CalculateResearchPower();
            // Power and TempPower become equal here. Since AddPower raises only Power, the gap
            // between them measures power gained after this point.
            StatisticsModel.Power = StatisticsModel.TempPower = totalPower;
        }

        public int CalculateBuildingPower()
        {
            var totalPower = 0;
            var battleUnitTypes = UnitService.GetBattleUnitTypes();

            foreach (var pair in EntitySetModel.EntityInstances)
            {
                var entityModel = pair.Value;

                // Battle unit types are left out because CalculateTroopPower counts them once per
                // type, not once per instance.
                if (!battleUnitTypes.Contains(entityModel.Type))
                {
                    totalPower += PowerService.GetEntityTotalPowerAtLevel(entityModel.Type, entityModel.Level);
                }
            }
            return totalPower;
        }

        public int CalculateTroopPower()
        {
            var totalPower = 0;
            var battleUnitTypes = UnitService.GetBattleUnitTypes();

            for (var i = 0; i < battleUnitTypes.Count; i++)
            {
                var entityType = battleUnitTypes[i];
                var mutableModel = UnitService.GetCommonMutableEntityByType(entityType);

                // A battle unit type with no mutable model adds no power.
                if (mutableModel == null) continue;
                
                totalPower += PowerService.GetEntityTotalPowerAtLevel(mutableModel.EntityType, mutableModel.Level);
            }
            return totalPower;
        }

        public int CalculateResearchPower()
        {
            var totalPower = 0;
            var researchTypes = ListPool<ResearchType>.Allocate();

            // Fills the pooled list, which is freed once the sum is done.
            ResearchService.GetResearchTypes(researchTypes);

            for (var i = 0; i < researchTypes.Count; i++)
            {
                var researchType = researchTypes[i];
                var researchLevel = ResearchService.GetResearchLevel(researchType);
                totalPower += PowerService.GetResearchTotalPowerAtLevel(researchType, researchLevel);
            }

            ListPool<ResearchType>.Free(ref researchTypes);
            
            return totalPower;
        }

        //=======================================================//
        
        //=============== Power signals ===============//
        
        public void ResetPowerDelay()
        {
            if (_sequence != null)
            {
                // Kill(true) completes the sequence, so OnComplete flushes any pending wall batch
                // into DisplayPowerData at once.
                _sequence.Kill(true);
            }
        }
        
        public void AddPower(string title, int powerAmount)
        {
            // TempPower is left unchanged here.
            StatisticsModel.Power += powerAmount;
            DisplayPowerData.Add(new PowerData(title, powerAmount));
        }

        public void ClearPowerAfterTutorial()
        {
            StatisticsModel.TempPower = StatisticsModel.Power;
            // Setting TempPower to Power removes the gap, so power gained before this point no
            // longer counts as new.
            DisplayPowerData.Clear();
        }

        public void GivePowerForConstruction(int entityID )
        {
            var entity = EntitySetModel.GetEntityModelByID(entityID);

            if (entity == null) return;

            var entityInfoView = EntityInfoViewSetModel.EntityInfoViewDescriptions.TryGet(entity.Type);

            if (entityInfoView == null) return;
            
            var title = string.Format("{0} construction completed", entityInfoView.NameText);
            // Only the power of the level just reached is added, not the running total. With
            // Powers [10, 20, 30], reaching level 2 adds 30.
            var totalPower = PowerService.GetEntityPowerAtLevel(entity.Type, entity.Level);

            if (entity.Type != EntityType.Wall)
            {
                if (_sequence != null)
                {
                    // Completing the pending wall batch first keeps that entry ahead of this one
                    // in DisplayPowerData.
                    _sequence.Kill(true);
                }

                AddPower(title, totalPower);
            }
            else
            {
                _tempData.Add(new PowerData(title, totalPower));
                // Power rises right away; only the display entry is delayed.
                StatisticsModel.Power += totalPower;
                
                if (_sequence != null)
                {
                    // Killing without completing drops the old countdown but keeps its _tempData
                    // entries, so they join the new batch and each wall restarts the delay.
                    _sequence.Kill();
                }

                _sequence = DOTween.Sequence();
                _sequence.AppendInterval(Config.General.PowerDelayForWallConstruction);
                _sequence.OnComplete(() => {
                    var delayedTotalPower = 0;
                    var delayedTitle = string.Empty;
                    
                    for (var i = 0; i < _tempData.Count; i++)
                    {
                        var tempDataElement = _tempData[i];
                        delayedTotalPower += tempDataElement.Power;
                        // The merged entry takes the last wall's title and the summed power. Three
                        // walls giving 5, 5 and 7 produce one entry of 17.
                        delayedTitle = tempDataElement.Title;
                    }
                    _tempData.Clear();
                    
                    DisplayPowerData.Add(new PowerData(delayedTitle, delayedTotalPower));
                });
            }
        }
    }

    /// <summary>
    /// One display entry: a title and the power it added.
    /// </summary>
    public class PowerData
    {
        public string Title;
        public int Power;

        public PowerData(string title, int power)
        {
            Title = title;
            Power = power;
        }
    }
}
