/*
 * Command bound to finishing a purchase; its Execute body does no work.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class FinishPurchaseCommand : Command
    {
        public override void Execute()
        {
        }
    }
}
