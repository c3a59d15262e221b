/*
 * Appends a defense log supplied through CreateDefenceLogSignal to the shared set, then dispatches
 * the limit signal so the list is trimmed and saved.
 */
using jalnemex.strategy.strings;
using jalnemex.strategy.scene.main;
using jalnemex.strategy.services;

using strange.extensions.command.impl;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.battleLog.controller {
	public class CreateDefenceLogCommand : Command {

		[Inject]
		public LimitBattleLogsSignal LimitBattleLogsSignal { get; set; }

		[Inject]
		public BattleLogSetModel BattleLogSetModel { get; set; }

		[Inject]
		public LogMutableModel LogMutableModel { get; set; }

		public override void Execute() {
			BattleLogSetModel.DefenseLogs.Add(LogMutableModel);

			LimitBattleLogsSignal.Dispatch();
		}
	}

	/// <summary>
	/// Carries the finished LogMutableModel that the command receives by injection.
	/// </summary>
	public class CreateDefenceLogSignal : Signal<LogMutableModel> { }
}
