using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Zooms the battle camera out to its widest size.
    /// </summary>
    public class ZoomOutCameraCommand : Command
    {
        [Inject]
        public BattleCameraController BattleCameraController { get; set; }

        public override void Execute()
        {
            BattleCameraController.ZoomOutBase();
        }
    }
}
