/*
 * Starts missions, the tutorial and quests the first time it runs, then opens the special quests
 * popup on every run.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.missions
{
	public class LoadMissionsCommand : Command
	{
		[Inject]
		public Tutorial Tutorial { get; set; }

		[Inject]
		public Quests Quests { get; set; }

		[Inject]
		public Missions Missions { get; set; }

		public override void Execute()
		{
			if (!Missions.Started)
			{
				Missions.Start();
				Tutorial.Start();
				Quests.Initialize();
			}

			Quests.OpenSpecialQuestsPopup();
		}
	}
}
