/*
 * Tutorial task that tops up the player's flame throwers and aviators to fixed counts when
 * registered, shows the attack button, and completes once the single-player level after its own
 * level is unlocked. Setup fixes that level at 1. The unlock signal re-checks completion and
 * reports through OnDone. StateUpdated only looks for a new subtask when none is active.
 */
using System.Collections.Generic;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.missions
{

    public class AttackTutorialTask : Task
    {

        private int level;
        /// <summary>
        /// Target count per unit type. Register adds only the shortfall: with 1 flame thrower
        /// already owned, 3 - 1 = 2 more are added.
        /// </summary>
        public readonly Dictionary<EntityType, int> UnitTypes = new Dictionary<EntityType, int>()
        {
            {EntityType.FlameThrowerUnit, 3},
            {EntityType.Aviator, 1}
        };

        public AttackTutorialTask()
        {
        }

        public override void Setup()
        {
            // With level 1, completion needs LastUnlockedLevelID to reach 2.
            level = 1;
        }

        public override void Register()
        {
            Context.ShowAttackButtonSignal.Dispatch();
            Context.SinglePlayerLevelUnlocked.AddListener(HandleSinglePlayerLevelUnlocked);

            foreach (KeyValuePair<EntityType, int> pair in UnitTypes)
            {
                EntityType unitType = pair.Key;
                int unitsCount = pair.Value;
                // When the player already owns the target or more, add is zero or negative, so the
                // loop adds nothing and no units are removed.
                int add = unitsCount - Context.UnitService.GetUnitsCount(unitType);

                for (int i = 0; i < add; i++)
                {
                    Context.UnitService.AddUnit(unitType);
                }
            }
        }

        public override void Unregister()
        {
            Context.SinglePlayerLevelUnlocked.RemoveListener(HandleSinglePlayerLevelUnlocked);
        }

        public override bool IsCompleted()
        {
            return LevelCompleted();
        }

        private bool LevelCompleted()
        {
            // Worked case: level 1 gives 1+1 = 2, which is true only once LastUnlockedLevelID is 2
            // or higher.
            return level+1 <= Context.SinglePlayerBattleSetModel.LastUnlockedLevelID;
        }

        private void HandleSinglePlayerLevelUnlocked(int levelId)
        {
            // The unlocked levelId is not used; the model's last unlocked id alone decides.
            if (LevelCompleted())
            {
                OnDone(this);
            }

        }

        public override void StateUpdated()
        {
            // Unlike the base version, this override does not dispatch TutorialStateChangedSignal.
            if (_subtask == null)
            {
                FindSubtask();
            }
        }
    }
}
