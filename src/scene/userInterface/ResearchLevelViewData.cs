/*
 * Plain data for one research level row shown by ResearchUpgradeView.
 */
namespace jalnemex.strategy.scene.userInterface
{
	public class ResearchLevelViewData
	{
		public int Level;

		public string Bonus;

		public string TotalBonus;

		public bool Active;
	}
}
