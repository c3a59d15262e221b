/*
 * Shared attack and defense log lists, plus the limits LimitBattleLogsCommand reads when trimming
 * them.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.battleLog {
	public class BattleLogSetModel {

		public int LogCountLimit = 10;
		public int LogReplayCountLimit;

        public int LogsNew;

		public List<LogMutableModel> AttackLogs;

	    public List<LogMutableModel> DefenseLogs;
	 }
}
