using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.experience
{
	public class AddExperienceCommand : Command
	{
		[Inject]
		public ExperienceSetModel ExperienceSetModel { get; set; }

		[Inject]
		public PlayerExperienceChangedSignal PlayerExperienceChangedSignal { get; set; }

		[Inject]
		public SaveExperienceModelSignal SaveExperienceModelSignal { get; set; }

		[Inject]
		public PlayerLevelChangedSignal PlayerLevelChangedSignal { get; set; }

		[Inject]
		public int ExperienceAmount { get; set; }
		
		/// <summary>
		/// At max level the experience is dropped and the command fails, so nothing is saved. A
		/// level reached by the new experience is announced after the experience change.
		/// </summary>
		public override void Execute()
		{
			if (!ExperienceSetModel.IsMaxLevelReached())
			{
				int level = ExperienceSetModel.Level;
				ExperienceSetModel.Experience += ExperienceAmount;
				ExperienceSetModel.CalculatePlayerLevel();
				PlayerExperienceChangedSignal.Dispatch(true);
				if (ExperienceSetModel.Level > level)
					PlayerLevelChangedSignal.Dispatch();
				SaveExperienceModelSignal.Dispatch();
			}
			else
			{
				Fail();
			}
		}
	}

	public class AddExperienceSignal : Signal<int>
	{
	}
}
