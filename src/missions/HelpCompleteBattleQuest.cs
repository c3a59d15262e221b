/*
 * A mission task that counts as complete once the single-player level after its configured level
 * is unlocked. It listens for level unlocks between Register and Unregister and reports through
 * OnDone when the check passes.
 */
using jalnemex.strategy.experience;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.singlePlayerBattleSite;

namespace jalnemex.strategy.missions
{
    public class HelpCompleteBattleQuest : Task
    {

        [Inject]
        public PlayerLevelChangedSignal PlayerLevelChangedSignal { get; set; }

        [Inject]
        public SinglePlayerBattleSetModel SinglePlayerBattleSetModel { get; set; }

        [Inject]
        public SinglePlayerLevelUnlocked SinglePlayerLevelUnlocked { get; set; }

        /// <summary>
        /// Read from the task data in Setup, which must run before any completion check.
        /// </summary>
        private int _level;
        public override void Setup()
        {
            // The value is converted to text and then parsed, so it may be stored as a number or
            // as a string.
            _level = int.Parse(_data["level"].ToString());
        }

        public override void Register()
        {
            SinglePlayerLevelUnlocked.AddListener(HandleSinglePlayerLevelUnlocked);
        }

        public override void Unregister()
        {
            SinglePlayerLevelUnlocked.RemoveListener(HandleSinglePlayerLevelUnlocked);
        }

        public override bool IsCompleted()
        {
            return LevelCompleted();
        }

        /// <summary>
        /// With _level 3, LastUnlockedLevelID must be at least 4.
        /// </summary>
        private bool LevelCompleted()
        {
            return ( _level + 1 ) <= SinglePlayerBattleSetModel.LastUnlockedLevelID;
        }

        /// <summary>
        /// The unlocked id is ignored; the check reads the model again instead.
        /// </summary>
        private void HandleSinglePlayerLevelUnlocked(int levelId)
        {
            if (LevelCompleted())
            {
                OnDone(this);
            }
        }
    }
}
