/*
 * Drives the single-player battle result screen. On registration it hides any surrender screen,
 * hooks the return button and sound events, fills the view from BattleModel, builds the list of
 * expended troops and sends a telemetry event. Returning loads the home site and switches to the
 * tutorial or normal home screen; OnRemove removes both listeners.
 */
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.strategy.army;
using jalnemex.strategy.localization;
using jalnemex.strategy.missions;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using jalnemex.strategy.telemetry;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class SinglePlayerBattleEndMediator : Mediator
    {
        [Inject]
        public SinglePlayerBattleEndView View { get; set; }

        [Inject]
        public BattleModel BattleModel { get; set; }

        [Inject]
        public SwitchScreenSignal SwitchScreenSignal { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public LoadHomeSiteSignal LoadHomeSiteSignal { get; set; }

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        [Inject]
        public AtlasHelper AtlasHelper { get; set; }

        [Inject]
        public UnitService UnitService { get; set; }

        [Inject]
        public EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }

        [Inject]
        public Telemetry Telemetry { get; set; }

        [Inject]
        public Tutorial Tutorial { get; set; }

        public override void OnRegister()
        {
            // Hidden first so the surrender screen is not left open over the results.
            CloseActiveSurrenderScreen();

            View.ReturnButton.onClick.AddListener(HandleReturn);

            View.Initialize(BattleModel.Victory,
                            BattleModel.DestroyedBuildingPercentage,
                            BattleModel.EarnedStars,
                            BattleModel.HeadquartersDestroyed,
                            BattleModel.EarnedResources);

            SetExpendedTroops();

            View.ButtonClicked += HandleSound;

            Telemetry.EventAttackSinglePlayer(BattleModel);
        }

        public override void OnRemove()
        {
            View.ReturnButton.onClick.RemoveListener(HandleReturn);
            View.ButtonClicked -= HandleSound;
        }

        private void HandleReturn()
        {
            LoadHomeSiteSignal.Dispatch();

            // The home site load happens either way; Tutorial.Active only picks which screen
            // command is sent.
            if (Tutorial.Active)
                SwitchScreenSignal.Dispatch(UserInterfaceCommandType.ToTutorialHome);
            else
                SwitchScreenSignal.Dispatch(UserInterfaceCommandType.ToHome);
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }

        private void SetExpendedTroops()
        {
            // Pooled list; the view must take what it needs in SetExpendedTroops, since the list
            // goes back to the pool at the end.
            var expendedUnits = ListPool<ExpendedUnitViewData>.Allocate();

            var troopTypes =UnitService.GetBattleUnitTypes();

            foreach (var troopType in troopTypes)
            {
                // Filled by GetUnitsByType; a false result skips the type.
                var units = new List<UnitRuntimeData>();
                var hasValue = UnitService.GetUnitsByType(troopType, units);

                if (hasValue == false)
                    continue;

                // Only AgressiveAttack units are counted; for example, 5 units of a type with 3
                // such units gives a count of 3.
                int count = units.Count(x => x.UnitType == UnitType.AgressiveAttack);

                var typeData = UnitService.GetCommonMutableEntityByType(troopType);

                // Types with no counted units or no mutable entity data are left out of the list.
                if (typeData != null && count > 0)
                {
                    var iconModel = EntityInfoViewSetModel.EntityIcons.TryGet(troopType);
                    var icon = AtlasHelper.GetSprite(iconModel.Path);

                    var level = typeData.Level;

                    var expendedUnit = new ExpendedUnitViewData();
                    expendedUnit.TroopIcon = icon;
                    expendedUnit.Count = count;
                    // The shown level is one above the stored Level; for example, a stored 0
                    // displays as 1.
                    expendedUnit.Level = level + 1;

                    expendedUnits.Add(expendedUnit);
                }
            }

            View.SetExpendedTroops(expendedUnits);

            // Freed only after the view call; freeing it earlier would hand the pool a list still
            // in use.
            ListPool<ExpendedUnitViewData>.Free(ref expendedUnits);
        }

        void CloseActiveSurrenderScreen()
        {
            UIController.Hide(UserInterfaceStateType.Surrender);
        }
    }
}
