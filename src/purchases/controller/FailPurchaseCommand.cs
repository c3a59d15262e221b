/*
 * Command whose Execute does nothing, so running it only completes the command.
 */
namespace jalnemex.strategy.purchases.controller
{
    public class FailPurchaseCommand : strange.extensions.command.impl.Command
    {
        public override void Execute()
        {
        }
    }
}
