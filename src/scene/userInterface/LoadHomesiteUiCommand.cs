/*
 * Switches to the tutorial home screen when the tutorial is active and to the normal home screen
 * otherwise, then dispatches the ambience change.
 */
using jalnemex.strategy.missions;
using jalnemex.strategy.sound;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class LoadHomesiteUiCommand : Command
    {
        [Inject]
        public UIControllerNew UIControllerNew { get; set; }

        [Inject]
        public Tutorial Tutorial { get; set; }

        [Inject]
        public ChangeAmbienceSignal ChangeAmbienceSignal { get; set; }

        public override void Execute()
        {
            // The tutorial state is read once, at the moment the command runs.
            if (Tutorial.Active)
            {
                UIControllerNew.Switch(UserInterfaceStateType.TutorialHome);
            }
            else
            {
                UIControllerNew.Switch(UserInterfaceStateType.Home);
            }
            // The first screen's ambience plays once it is shown.
            ChangeAmbienceSignal.Dispatch();
        }
    }
}
