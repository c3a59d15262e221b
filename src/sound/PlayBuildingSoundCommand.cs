/*
 * Looks up the sound for the injected entity type and building sound type pair. If a description
 * exists, it is dispatched with the Clip_A behaviour.
 */
using jalnemex.strategy.entity;
using strange.extensions.command.impl;

namespace jalnemex.strategy.sound {
    public class PlayBuildingSoundCommand : Command {
        #region api

        [Inject]
        public SoundSetModel SoundSetModel { get; set; }

        [Inject]
        public ExecuteRequestedSoundSignal ExecuteRequestedSoundSignal { get; set; }

        [Inject]
        public EntityType EntityType { get; set; }

        [Inject]
        public BuildingSoundType BuildingSoundType { get; set; }

        public override void Execute() {
            BuildingSoundImmutableModel buildingSoundModel = SoundSetModel.GetBuildingSoundDescriptions(EntityType, BuildingSoundType);

            // A pair missing from the table is skipped quietly rather than raising an error.
            if (buildingSoundModel != null) {
                ExecuteRequestedSoundSignal.Dispatch(buildingSoundModel, SoundBehaviourType.Clip_A, 0f);
            }
        }

        #endregion
    }
}
