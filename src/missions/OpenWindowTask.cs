/*
 * Completes when the most recent user-interface state equals the one named in the task data. The
 * check runs on every StateUpdated after the base handling, and no signals are subscribed.
 */
using jalnemex.strategy.player;
using jalnemex.strategy.scene.userInterface;
using System;
using UnityEngine;

namespace jalnemex.strategy.missions
{
    public class OpenWindowTask : Task
    {
        private UserInterfaceStateType state;

        public OpenWindowTask()
        {
        }

        public override void Setup()
        {
            var stateType = _data["state"].ToString();
            // Enum.Parse throws if the data string does not match a UserInterfaceStateType name
            // exactly, letter case included.
            state = (UserInterfaceStateType)Enum.Parse(typeof(UserInterfaceStateType), stateType);
        }

        public override void Register()
        {
        }

        public override void Unregister()
        {
        }
        
        public override bool IsCompleted()
        {
            // The last entry of the State list is treated as the current screen, so an empty list
            // would throw here.
            var uiState = Context.Missions.State[Context.Missions.State.Count - 1];
            return uiState == state;
        }

        public override void StateUpdated()
        {
            base.StateUpdated();

            if (IsCompleted() == true)
            {
                OnDone(this);
            }
        }
    }
}
