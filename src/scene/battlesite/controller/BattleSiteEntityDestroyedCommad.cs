/*
 * Runs when a battle entity is destroyed and checks whether any unit can still fight. If none can,
 * the command retains itself and starts a coroutine. The coroutine waits EndGameDelay, then polls
 * every 0.1 seconds until no projectile models remain, and only then dispatches EndBattleSignal
 * and calls Release. A destroyed building also shakes the camera.
 */
using strange.extensions.command.impl;
using UnityEngine;
using jalnemex.strategy;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.entity.health;
using System.Collections;
using jalnemex.strategy.entity.projectile;

namespace scene.battlesite.controller
{
    public class BattleSiteEntityDestroyedCommad : Command
    {
        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitRuntimeDatas { get; set; }

        [Inject]
        public ICrudRepository<ProjectileMutableModel> ProjectileMutableModels { get; set; }

        [Inject]
        public IReadOnlyRepository<UnitData> UnitDatas { get; set; }

        [Inject]
        public EntityHealthService EntityHealthService { get; set; }

        [Inject]
        public EndBattleSignal EndBattleSignal { get; set; }

        [Inject]
        public GameEntity GameEntity { get; set; }

        [Inject]
        public ShakeCameraSignal ShakeCameraSignal { get; set; }

        [Inject]
        public ICoroutineRunner CoroutineRunner { get; set; }

        [Inject]
        public jalnemex.strategy.config.Config Config { get; set; }

        private IEnumerator _coroutine;

        public override void Execute()
        {
            var hasUnit = false;
            for (var i = 0; i < UnitRuntimeDatas.Count(); i++)
            {
                UnitRuntimeData unitRuntimeData = UnitRuntimeDatas[i];
                UnitData unitData = UnitDatas.GetByID(unitRuntimeData.EntityId);
                bool unitStillRequiredToDestroyEnemies = unitData.IsBattleUnit();
                // A unit counts if its UnitData is a battle unit and it is either not
                // AgressiveAttack or still alive, and |= keeps hasUnit true once any unit counts.
                // A dead AgressiveAttack unit does not count, but a battle unit of any other type
                // counts without a health check.
                hasUnit |= (unitStillRequiredToDestroyEnemies && (unitRuntimeData.UnitType != UnitType.AgressiveAttack ||
                                                        EntityHealthService.IsAlive(GameEntity.Unit(unitRuntimeData.ID))));
            }

            if (!hasUnit)
            {
                Retain();
                _coroutine = CheckProjectiles();
                CoroutineRunner.StartCoroutine(_coroutine);
            }

            // This check is independent of the one above, so a destroyed building shakes the
            // camera even when it also starts the battle end.
            if (GameEntity.Type == GameEntityType.Building)
                ShakeCameraSignal.Dispatch();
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
