using strange.extensions.command.impl;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Advances every runtime behaviour by one frame.
    /// </summary>
    public class TickBehaviorServiceCommand : Command
    {
        [Inject]
        public GameBehaviorService GameBehaviorService { get; set; }

        public override void Execute()
        {
            GameBehaviorService.Update();
        }
    }
}
