/*
 * Waits for VIP points. CanComplete is true while the current total is zero, and the first points
 * that raise it above zero call OnDone.
 */
using jalnemex.strategy.vip;

namespace jalnemex.strategy.missions
{
	public class WaitVipPointsSubtask : Subtask
	{
		public WaitVipPointsSubtask()
		{
		}

		public override void OnSetup()
		{
		}

		public override void OnStart()
		{
			Context.VipPointsTypeAddedSignal.AddListener(HandleVipPointsAdded);
		}

		public override void OnEnd()
		{
			Context.VipPointsTypeAddedSignal.RemoveListener(HandleVipPointsAdded);
		}

		public override bool CanComplete()
		{
			return Context.VipStatusModel.CurrentPoints == 0;
		}

		void HandleVipPointsAdded(VipPointType type)
		{
			if (Context.VipStatusModel.CurrentPoints > 0)
			{
				OnDone();
			}
		}
	}
}
