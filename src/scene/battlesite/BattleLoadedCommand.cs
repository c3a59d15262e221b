/*
 * Calls OnContextDestroy and then OnContextStart on the injected MapWeightController, both with a
 * null argument, so the controller is torn down before it starts again.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class BattleLoadedCommand : Command
    {
        [Inject]
        public jalnemex.strategy.services.MapWeightController MapWeightController { get; set; }

        public override void Execute()
        {
            MapWeightController.OnContextDestroy(null);
            MapWeightController.OnContextStart(null);
        }
    }
}
