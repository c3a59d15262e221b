/*
 * Completes once the single-player level after the configured one is unlocked. A recheck happens
 * on each level-unlocked signal; the unlocked id passed in is ignored in favour of the model's
 * last unlocked id.
 */
using jalnemex.strategy.player;
using UnityEngine;

namespace jalnemex.strategy.missions
{
    public class SinglePlayerBattleTask : Task
    {
        private int _level;
        
        public SinglePlayerBattleTask()
        {
        }
        
        public override void Setup()
        {
            // int.Parse throws when the level value is not an integer string.
            _level = int.Parse(_data["level"].ToString());
        }
        
        public override void Register()
        {
            Context.SinglePlayerLevelUnlocked.AddListener(HandleSinglePlayerLevelUnlocked);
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
            // For level 3 the task is complete once LastUnlockedLevelID reaches 4 or more, meaning
            // the next level is open.
            return (_level + 1) <= Context.SinglePlayerBattleSetModel.LastUnlockedLevelID;
        }
        
        private void HandleSinglePlayerLevelUnlocked(int levelId)
        {
            if (LevelCompleted() == true)
            {
                OnDone(this);
            }
        }

        public override void StateUpdated()
        {
            // The base StateUpdated is not called; this only looks for a subtask while none is
            // set.
            if (_subtask == null)
            {
                FindSubtask();
            }
        }
    }
}
