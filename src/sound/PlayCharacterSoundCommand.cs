/*
 * Plays the sound for an injected entity type and character sound type. The pair is looked up in
 * the model's character table and dispatched with the Clip_A behaviour.
 */
using jalnemex.strategy.entity;
using strange.extensions.command.impl;

namespace jalnemex.strategy.sound {
    public class PlayCharacterSoundCommand : Command {
        #region api

        [Inject]
        public SoundSetModel SoundSetModel { get; set; }

        [Inject]
        public ExecuteRequestedSoundSignal ExecuteRequestedSoundSignal { get; set; }

        [Inject]
        public EntityType EntityType { get; set; }

        [Inject]
        public CharacterSoundType CharacterSoundType { get; set; }

        public override void Execute() {
            CharacterSoundImmutableModel characterSoundModel = SoundSetModel.GetCharacterSoundDescriptions(EntityType, CharacterSoundType);

            // No match yields null, so an entity without that sound plays nothing instead of
            // failing.
            if (characterSoundModel != null) {
                ExecuteRequestedSoundSignal.Dispatch(characterSoundModel, SoundBehaviourType.Clip_A, 0f);
            }
        }

        #endregion
    }
}
