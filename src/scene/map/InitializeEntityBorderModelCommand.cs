/*
 * Loads the entity border description file through the resource loader and deserializes it into
 * the injected EntityBorderModel. Only the model's Descriptions are set here.
 */
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.map
{
    public class InitializeEntityBorderModelCommand : Command
    {
        [Inject] public ResourceLoaderService ResourceLoaderService { get; set; }
        [Inject] public EntityBorderModelDeserializer EntityBorderModelDeserializer { get; set; }
        [Inject] public EntityBorderModel EntityBorderModel { get; set; }

        public override void Execute()
        {
            EntityBorderModelDeserializer.Deserialize(
                ResourceLoaderService.LoadFile(ResourceType.EntityBorderViewDescriptions),
                EntityBorderModel);
        }
    }
}
