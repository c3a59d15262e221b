/*
 * Opens the research popup that matches the chosen research type. ArmyTroop opens the army
 * research popup, and every other value, None included, opens the general research upgrade popup.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.laboratory
{
	public class PerformResearchActionCommand : Command 
	{
		#region Injections

		[Inject]
		public ResearchType ResearchType { get; set; }

		[Inject]
		public scene.userInterface.SwitchPopupSignal SwitchPopupSignal { get; set; }

		#endregion

		public override void Execute()
		{
			switch(this.ResearchType)
			{
				case ResearchType.ArmyTroop:
					this.SwitchPopupSignal.Dispatch(scene.userInterface.UserInterfaceCommandType.OpenArmyResearch);
					break;

				default:
					this.SwitchPopupSignal.Dispatch(scene.userInterface.UserInterfaceCommandType.OpenResearchUpgrade);
					break;
			}
		}
	}
}
