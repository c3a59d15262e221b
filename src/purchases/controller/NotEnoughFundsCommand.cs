using strange.extensions.command.impl;
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.purchases.controller
{
    /// <summary>
    /// Offers to cover the missing amount with the special currency the player holds.
    /// </summary>
    public class NotEnoughFundsCommand : Command
    {
        [Inject]
        public UIControllerNew UIController { get; set; }
        public override void Execute()
        {
            UIController.Show(UserInterfaceStateType.InsufficientFunds);
        }
    }
}
