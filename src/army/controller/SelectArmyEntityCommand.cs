/*
 * Stores the injected ID as Selection.SelectedUnit and then dispatches ArmyEntitySelectedSignal
 * with that same ID.
 */
namespace jalnemex.strategy.army.controller
{
    using services;
    using strange.extensions.command.impl;

    public class SelectArmyEntityCommand : Command
    {
        [Inject]
        public int EntityId { get; set; }

        [Inject]
        public Selection Selection { get; set; }

        [Inject]
        public ArmyEntitySelectedSignal ArmyEntitySelectedSignal { get; set; }

        public override void Execute()
        {
            // Selection is updated before the dispatch, so listeners read the new selection.
            Selection.SelectedUnit = EntityId;

            ArmyEntitySelectedSignal.Dispatch(EntityId);
        }
    }
}
