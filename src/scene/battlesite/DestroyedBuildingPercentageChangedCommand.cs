/*
 * Reacts to a new destroyed-building fraction. From 0.5 upward, it asks for hidden revealable
 * buildings to be shown while not all are visible. At exactly 1, it retains itself and starts a
 * coroutine. The coroutine waits Config.General.EndGameDelay, then polls every 0.1 seconds until
 * the projectile repository is empty, and only then dispatches EndBattleSignal and calls Release.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.config;
using jalnemex.strategy.entity.projectile;
using jalnemex.strategy.entity.stealth;
using strange.extensions.command.impl;
using System.Collections;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
    public class DestroyedBuildingPercentageChangedCommand : Command
    {
        [Inject]
        public EntityStealthSetModel EntityStealthSetModel { get; set; }

        [Inject]
        public ShowHiddenRevealableBuildingsSignal ShowHiddenRevealableBuildingsSignal { get; set; }

        [Inject]
        public EndBattleSignal EndBattleSignal { get; set; }

        [Inject]
        public float DestroyedBuildingPercentageChanged { get; set; }

        [Inject]
        public ICoroutineRunner CoroutineRunner { get; set; }

        [Inject]
        public ICrudRepository<ProjectileMutableModel> ProjectileMutableModels { get; set; }

        [Inject]
        public Config Config { get; set; }

        private IEnumerator _coroutine;

        public override void Execute()
        {
            // The two checks are independent. At 1.0, hidden buildings that are still unrevealed
            // are revealed and the battle end is started as well.
            if (DestroyedBuildingPercentageChanged >= 0.5f &&
                !EntityStealthSetModel.AllRevealableVisible)
            {
                ShowHiddenRevealableBuildingsSignal.Dispatch();
            }

            // This is an exact float comparison. A value such as 0.999 never starts the end
            // sequence, so the battle ends here only when the sender delivers exactly 1.
            if (DestroyedBuildingPercentageChanged == 1)
            {
                Retain();
                _coroutine = CheckProjectiles();
                CoroutineRunner.StartCoroutine(_coroutine);
            }
        }

        private IEnumerator CheckProjectiles()
        {
            yield return new WaitForSeconds(Config.General.EndGameDelay);

            while (ProjectileMutableModels.Count() > 0)
                yield return new WaitForSeconds(0.1f);

            CoroutineRunner.StopCoroutine(_coroutine);
            EndBattleSignal.Dispatch();
            Release();
        }
    }
}
