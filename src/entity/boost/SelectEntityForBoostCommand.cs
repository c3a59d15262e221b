/*
 * Stores the given entity ID in BoostService.SelectedForBoost, which
 * ConfirmSelectedEntityBoostPurchaseCommand reads; BoostEntityCommand resets it to -1.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.boost
{
    public class SelectEntityForBoostCommand : Command
    {
        [Inject] public int EntityId { get; set; }
        [Inject] public BoostService BoostService { get; set; }

        public override void Execute()
        {
            BoostService.SelectedForBoost = EntityId;
        }
    }

    public class SelectEntityForBoostSignal : Signal<int> { }
}
