/*
 * Injects the sound model and the tune-down and tune-up ambience signals. Its Execute body holds
 * no statements, so running it changes nothing.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.sound {
    public class ChangeAmbienceVolumeCommand : Command {
        #region api

        [Inject]
        public SoundSetModel SoundSetModel { get; set; }

        [Inject]
        public TuneDownAmbienceSignal TuneDownAmbienceSignal { get; set; }

        [Inject]
        public TuneUpAmbienceSignal TuneUpAmbienceSignal { get; set; }

        public override void Execute() {
        }

        #endregion
    }
}
