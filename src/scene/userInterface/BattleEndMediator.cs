/*
 * Fills the battle-end screen from BattleModel once, when the mediator registers. The view first
 * gets the result figures and trophies, then a list of troops spent, built by walking every battle
 * unit type in UnitService and counting its aggressive-attack units. Button sounds from the view
 * are forwarded to the sound signal. The return button sends the player home, choosing the
 * tutorial home screen while the tutorial is active.
 */
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.strategy.army;
using jalnemex.strategy.missions;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// End-of-battle summary after a multiplayer attack: result, stars, damage, loot, trophies and
    /// the troops spent. Returning loads the home site.
    /// </summary>
    public class BattleEndMediator : Mediator
    {
        [Inject] public BattleEndView View { get; set; }
        [Inject] public BattleModel BattleModel { get; set; }
        [Inject] public SwitchScreenSignal SwitchScreenSignal { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public LoadHomeSiteSignal LoadHomeSiteSignal { get; set; }
        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
        [Inject] public AtlasHelper AtlasHelper { get; set; }
        [Inject] public UnitService UnitService { get; set; }
        [Inject] public EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }
        [Inject] public Tutorial Tutorial { get; set; }

        public override void OnRegister()
        {
            // Closes any surrender popup still open when the battle ends.
            UIController.Hide(UserInterfaceStateType.Surrender);

            // The view is filled only here, so changes to BattleModel after registration do not
            // reach the screen.
            View.ReturnButton.onClick.AddListener(HandleReturn);
            View.Initialize(BattleModel.Victory,
                            BattleModel.DestroyedBuildingPercentage,
                            BattleModel.EarnedStars,
                            BattleModel.HeadquartersDestroyed,
                            BattleModel.EarnedResources);
            View.SetTrophies(BattleModel.EarnedCups);
            SetExpendedTroops();
            View.ButtonClicked += HandleSound;
        }

        public override void OnRemove()
        {
            View.ReturnButton.onClick.RemoveListener(HandleReturn);
            View.ButtonClicked -= HandleSound;
        }

        private void HandleReturn()
        {
            LoadHomeSiteSignal.Dispatch();
            // The home-site load is dispatched before the screen switch, and Tutorial.Active is
            // read at click time to pick the target screen.
            SwitchScreenSignal.Dispatch(Tutorial.Active ? UserInterfaceCommandType.ToTutorialHome : UserInterfaceCommandType.ToHome);
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }

        /// <summary>
        /// One entry a troop type that sent units into the attack (AgressiveAttack units).
        /// </summary>
        private void SetExpendedTroops()
        {
            // The list is rented from a pool and freed by reference after the view has read it, so
            // the view must copy what it needs rather than keep this list.
            var expendedUnits = ListPool<ExpendedUnitViewData>.Allocate();
            foreach (var troopType in UnitService.GetBattleUnitTypes())
            {
                // A fresh list per type is filled by GetUnitsByType; a false return skips the type
                // entirely.
                var units = new List<UnitRuntimeData>();
                if (!UnitService.GetUnitsByType(troopType, units))
                    continue;

                // Only AgressiveAttack units count; for example, a type with 5 units of which 3
                // are aggressive gives Count 3, and a type with none is left out.
                int count = units.Count(x => x.UnitType == UnitType.AgressiveAttack);
                var typeData = UnitService.GetCommonMutableEntityByType(troopType);
                // Both conditions must hold: a type with no common entity data is dropped even if
                // it sent units.
                if (typeData != null && count > 0)
                {
                    var iconModel = EntityInfoViewSetModel.EntityIcons.TryGet(troopType);
                    expendedUnits.Add(new ExpendedUnitViewData
                    {
                        TroopIcon = AtlasHelper.GetSprite(iconModel.Path),
                        Count = count,
                        // Stored levels start at 0 and are shown from 1.
                        Level = typeData.Level + 1
                    });
                }
            }

            // The entries follow the order of GetBattleUnitTypes, and an empty list is still
            // passed when no troops were spent.
            View.SetExpendedTroops(expendedUnits);
            ListPool<ExpendedUnitViewData>.Free(ref expendedUnits);
        }
    }
}
