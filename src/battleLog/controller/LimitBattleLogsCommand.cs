/*
 * Trims both log lists to LogCountLimit by dropping the oldest entries from the front, since new
 * logs are appended at the end. It then clears Replay on all but the newest LogReplayCountLimit of
 * the remaining logs and dispatches the save signal.
 */
using strange.extensions.command.impl;
using strange.extensions.injector.api;

using System;
using System.Linq;

namespace jalnemex.strategy.battleLog.controller {
	public class LimitBattleLogsCommand : Command {

		[Inject]
		public BattleLogSetModel BattleLogSetModel { get; set; }

        [Inject]
        public SaveBattleLogSetModelSignal SaveBattleLogSetModelSignal { get; set; }

	    public override void Execute() {
            var logsLimit = BattleLogSetModel.LogCountLimit;
            var replayLimit = BattleLogSetModel.LogReplayCountLimit;

		    var index = 0;

		    // With 13 logs and a limit of 10, start is 3 and the first three are removed; a list
		    // shorter than the limit loses nothing.
		    var start = Math.Max(0, BattleLogSetModel.AttackLogs.Count - logsLimit);
            BattleLogSetModel.AttackLogs.RemoveRange(0, start);

            // With 10 logs and a replay limit of 3, logs at indices 0 to 6 lose Replay and the
            // newest three keep theirs.
            start = Math.Max(0, BattleLogSetModel.AttackLogs.Count - replayLimit);
		    foreach (var log in BattleLogSetModel.AttackLogs) {
		        if (index < start) {
		            log.Replay = false;
		        }
                index++;
            }

            start = Math.Max(0, BattleLogSetModel.DefenseLogs.Count - logsLimit);
            BattleLogSetModel.DefenseLogs.RemoveRange(0, start);

            start = Math.Max(0, BattleLogSetModel.DefenseLogs.Count - replayLimit);
            index = 0;
            foreach (var log in BattleLogSetModel.DefenseLogs) {
                if (index < start) {
                    log.Replay = false;
                }
                index++;
            }

            SaveBattleLogSetModelSignal.Dispatch();
	    }
	}

	public class LimitBattleLogsSignal : strange.extensions.signal.impl.Signal { }
}
