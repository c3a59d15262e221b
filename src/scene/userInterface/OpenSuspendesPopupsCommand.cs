/*
 * Reopens EntityMenu through UIControllerNew only when three conditions hold: the injected states
 * array is empty, EntityService reports a selected entity, and EntitySetModel has entity selection
 * enabled. Otherwise it only writes the log line.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using entity;
    using UnityEngine;

    public class OpenSuspendesPopupsCommand : strange.extensions.command.impl.Command
    {
        [Inject]
        public EntitySetModel entitySetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public UserInterfaceStateType[] states { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        public override void Execute()
        {
            Debug.Log("OpenSuspendesPopupsCommand::Execute");
            if (states.Length == 0 && EntityService.IsAnySelected() && entitySetModel.EntitySelectionEnabled)
            {
                UIController.Show(UserInterfaceStateType.EntityMenu);
            }
        }
    }
}
