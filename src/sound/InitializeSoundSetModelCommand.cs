/*
 * Fills the shared SoundSetModel from four text resources: UI, character, building and projectile
 * sounds. Each text goes to its own deserializer, which sets one collection on the model. The
 * model's lookups therefore work only after this command has run.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.serialization;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;

namespace jalnemex.strategy.sound {
    public class InitializeSoundSetModelCommand : Command {
        #region api

        [Inject]
        public SoundSetModel SoundSetModel { get; set; }

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public SoundImmutableModelDeserializer SoundImmutableModelDeserializer { get; set; }

        [Inject]
        public CharacterSoundImmutableModelDeserializer CharacterSoundImmutableModelDeserializer { get; set; }

        [Inject]
        public BuildingSoundImmutableModelDeserializer BuildingSoundImmutableModelDeserializer { get; set; }

        [Inject]
        public ProjectileSoundImmutableModelDeserializer ProjectileSoundImmutableModelDeserializer { get; set; }

        public override void Execute() {
            // A parse failure in any table throws and leaves the tables after it unset, because
            // the loads run in this order.
            SoundImmutableModelDeserializer.Deserialize(ResourceLoaderService.LoadFile(ResourceType.UISoundDescriptions), SoundSetModel);
            CharacterSoundImmutableModelDeserializer.Deserialize(ResourceLoaderService.LoadFile(ResourceType.CharacterSoundDescriptions), SoundSetModel);
            BuildingSoundImmutableModelDeserializer.Deserialize(ResourceLoaderService.LoadFile(ResourceType.BuildingSoundDescriptions), SoundSetModel);
            ProjectileSoundImmutableModelDeserializer.Deserialize(ResourceLoaderService.LoadFile(ResourceType.ProjectileSoundDescriptions), SoundSetModel);
        }

        #endregion
    }
}
