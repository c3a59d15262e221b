/*
 * Re-runs the open-entity-menu checks, but does nothing at all while the tutorial is active.
 */
using jalnemex.strategy.missions;

namespace jalnemex.strategy.scene.userInterface
{
    public class RefreshEntityMenuCommand : OpenEntityMenuCommand
    {
        public RefreshEntityMenuCommand() { }

        [Inject] public Tutorial Tutorial { get; set; }

        public override void Execute()
        {
            if (!Tutorial.Active)
                base.Execute();
        }
    }
}
