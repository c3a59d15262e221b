/*
 * Loads the boost-unlock descriptions resource and deserializes it into the injected
 * EntityBoostUnlockSetModel. The file text is wrapped in a one-element string array, the input
 * form that deserializer takes.
 */
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.boost
{
    public class InitializeEntityBoostUnlockSetModelCommand : Command
    {
        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public EntityBoostUnlockSetModelDeserializer EntityBoostUnlockSetModelDeserializer { get; set; }

        [Inject]
        public EntityBoostUnlockSetModel EntityBoostUnlockSetModel { get; set; }

        public override void Execute()
        {
            EntityBoostUnlockSetModelDeserializer.Deserialize(new[] { ResourceLoaderService.LoadFile(ResourceType.EntityBoostUnlockDescriptions) }, EntityBoostUnlockSetModel);
        }
    }
}
