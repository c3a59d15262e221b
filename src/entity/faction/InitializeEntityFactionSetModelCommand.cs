/*
 * Strange command that receives the resource loader, the faction set deserializer and the shared
 * faction set model through injection before Execute is called.
 */
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.faction {
    public class InitializeEntityFactionSetModelCommand : Command {
        [Inject] public ResourceLoaderService                ResourceLoaderService          { get; set; }
        [Inject] public EntityFactionSetModelDeserializer    EntityFactionSetModelDeserializer    { get; set; }
        [Inject] public EntityFactionSetModel EntityFactionSetModel    { get; set; }

        public override void Execute() {
        }
    }
}
