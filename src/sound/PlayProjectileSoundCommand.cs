/*
 * Resolves the injected entity type and projectile sound type to a description from the projectile
 * table. When one exists, it is dispatched with the Clip_A behaviour.
 */
using jalnemex.strategy.entity;
using strange.extensions.command.impl;

namespace jalnemex.strategy.sound {
    public class PlayProjectileSoundCommand : Command {
        #region api

        [Inject]
        public SoundSetModel SoundSetModel { get; set; }

        [Inject]
        public ExecuteRequestedSoundSignal ExecuteRequestedSoundSignal { get; set; }

        [Inject]
        public EntityType EntityType { get; set; }

        [Inject]
        public ProjectileSoundType ProjectileSoundType { get; set; }

        public override void Execute() {
            ProjectileSoundImmutableModel projectileSoundModel = SoundSetModel.GetProjectileSoundDescriptions(EntityType, ProjectileSoundType);

            // The null check means a missing table row produces silence, not an exception.
            if (projectileSoundModel != null) {
                ExecuteRequestedSoundSignal.Dispatch(projectileSoundModel, SoundBehaviourType.Clip_A, 0f);
            }
        }

        #endregion
    }
}
