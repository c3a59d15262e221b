/*
 * Groups mission needs: an EntityType for FreeBuildingUpgrade plus four bool flags, all false by
 * default.
 */
using jalnemex.strategy.entity;
namespace jalnemex.strategy.missions
{
	public struct NeedState
	{
		public EntityType FreeBuildingUpgrade;
		public bool FreeVipSubscription;
		public bool HighlightMissions;
		public bool FreeTrainTroops;
		public bool OpenMissionSelection;
	}
}
