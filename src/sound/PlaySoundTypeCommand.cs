/*
 * Plays a UI sound by type. The injected type is looked up in the UI sound table and dispatched
 * with the Clip_A behaviour. Nothing happens when the type has no entry.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.sound {
    public class PlaySoundTypeCommand : Command {
        #region api

        [Inject]
        public SoundSetModel SoundSetModel { get; set; }

        [Inject]
        public ExecuteRequestedSoundSignal ExecuteRequestedSoundSignal { get; set; }

        [Inject]
        public UISoundType SoundType { get; set; }

        public override void Execute() {
            SoundImmutableModel immutableModel = SoundSetModel.GetDescription(SoundType);

            if (immutableModel != null) {
                ExecuteRequestedSoundSignal.Dispatch(immutableModel, SoundBehaviourType.Clip_A, 0f);
            }
        }

        #endregion
    }
}
