/*
 * Completes when the top UI state is Home and the VIP subscription ends later than now. Register
 * subscribes to entity upgrades and runs the handler once at once, so the VipUnlocked flag matches
 * the headquarters level from the start. A StateUpdated that does not complete the task runs the
 * base handling and asks for the VIP panel to be unlocked.
 */
using jalnemex.strategy.scene.userInterface;
using System;

namespace jalnemex.strategy.missions
{
    public class VipTask : Task
    {
        public VipTask()
        {
        }

        public override void Setup()
        {
        }

        public override void Register()
        {
            Context.EntityUpgradedSignal.AddListener(HandleVipUnlock);
            // The default -1 argument lets the handler run here without an entity id.
            HandleVipUnlock();
        }

        public override void Unregister()
        {
            Context.EntityUpgradedSignal.RemoveListener(HandleVipUnlock);
        }

        public override bool IsCompleted()
        {
            var states = Context.Missions.State;
            var uiState = states[states.Count - 1];

            return uiState == UserInterfaceStateType.Home && Context.VipStatusModel.SubscriptionEndTime > DateTime.Now;
        }

        public override void StateUpdated()
        {
            if (IsCompleted() == true)
            {
                OnDone(this);
            }
            else
            {
                base.StateUpdated();
                Context.UnlockVipPanelSignal.Dispatch();
            }
        }

        private void HandleVipUnlock(int index = -1)
        {
            // The flag is set true only above level 4: headquarters level 5 unlocks VIP, level 4
            // does not.
            Context.PlayerService.Model.VipUnlocked = Context.EntityService.GetEntityInstanceLevel(jalnemex.strategy.entity.EntityType.Headquarters) > 4;
        }
    }
}
