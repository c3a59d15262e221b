/*
 * Writes the injected EntityType into Selection.SelectedTroopType. No signal is dispatched, so
 * other code must read Selection to see the change.
 */
namespace jalnemex.strategy.army.controller
{
    using services;
    using strange.extensions.command.impl;
    using strategy.entity;

    public class SelectArmyTroopTypeCommand : Command
    {
        [Inject]
        public EntityType EntityType { get; set; }

        [Inject]
        public Selection Selection { get; set; }

        public override void Execute()
        {
            Selection.SelectedTroopType = EntityType;
        }
    }
}
