using strange.extensions.command.impl;
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.purchases.controller
{
    /// <summary>
    /// This currently does nothing when executed.
    /// </summary>
    public class NotEnoughFundsCommand : Command
    {
        [Inject]
        public UIControllerNew UIController { get; set; }
        public override void Execute()
        {
        }
    }
}
