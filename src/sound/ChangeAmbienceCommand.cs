/*
 * Picks the ambience for the screen the UI currently shows and dispatches it with the Ambience_A
 * behaviour. The screen maps to a UI sound type and that type to a description. Nothing is
 * dispatched when no description is found.
 */
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;

namespace jalnemex.strategy.sound {
    public class ChangeAmbienceCommand : Command {
        #region api

        [Inject]
        public SoundSetModel SoundSetModel { get; set; }

        [Inject]
        public ExecuteRequestedSoundSignal ExecuteRequestedSoundSignal { get; set; }

        [Inject]
        public UIData UIData { get; set; }

        public override void Execute() {
            UISoundType soundType = SoundSetModel.GetStateMap(UIData.CurrentScreen);
            SoundImmutableModel immutableModel = SoundSetModel.GetDescription(soundType);

            if (immutableModel != null) {
                ExecuteRequestedSoundSignal.Dispatch(immutableModel, SoundBehaviourType.Ambience_A, 0f);
            }
        }

        #endregion
    }
}
