using jalnemex.finiteStateMachine;

namespace jalnemex.strategy.scene.battlesite
{
	/// <summary>
	/// The battle site's state machine: None, Loading (searching an opponent), Preparation, Battle and
	/// BattleEnd. Each To command leads to its state of the same name; ToNext turns preparation into
	/// battle and battle into its end.
	/// </summary>
	public class BattleSiteStateModel
	{
		private readonly FiniteStateMachine<BattleSiteStateType, FiniteStateMachineTransition<BattleSiteStateType, BattleSiteCommandType>, BattleSiteCommandType> _stateMachine =
			new FiniteStateMachine<BattleSiteStateType, FiniteStateMachineTransition<BattleSiteStateType, BattleSiteCommandType>, BattleSiteCommandType>();

		public BattleSiteStateModel()
		{
			var states = new[] { BattleSiteStateType.None, BattleSiteStateType.Loading, BattleSiteStateType.Preparation, BattleSiteStateType.Battle, BattleSiteStateType.BattleEnd };
			for (int i = 0; i < states.Length; i++)
			{
				// ToNone..ToBattleEnd share their numbers with the states.
				_stateMachine.CreateDirectedTransition(states, (BattleSiteCommandType)(int)states[i], states[i]);
			}
			_stateMachine.CreateDirectedTransition(BattleSiteStateType.Preparation, BattleSiteCommandType.ToNext, BattleSiteStateType.Battle);
			_stateMachine.CreateDirectedTransition(BattleSiteStateType.Battle, BattleSiteCommandType.ToNext, BattleSiteStateType.BattleEnd);
			_stateMachine.Initialize(BattleSiteStateType.None);
		}

		public BattleSiteStateType State
		{
			get { return _stateMachine.State; }
		}

		public void Execute(BattleSiteCommandType command)
		{
			_stateMachine.ExecuteTransition(command);
		}
	}
}
