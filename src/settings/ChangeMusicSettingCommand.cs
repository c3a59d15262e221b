/*
 * Applies a music on/off choice. It writes the injected bool into the shared settings model, then
 * either dispatches an ambience change followed by a resume, or stops ambience. In both cases it
 * finally dispatches a save signal so the new flag is persisted.
 */
using strange.extensions.command.impl;
using jalnemex.strategy.sound;


namespace jalnemex.strategy.settings
{
    public class 
        ChangeMusicSettingCommand : Command
    {

        [Inject] public ResumeAmbienceSignal ResumeAmbienceSignal { get; set; }
        [Inject] public ChangeAmbienceSignal ChangeAmbienceSignal { get; set; }
        [Inject] public SettingsModel SettingsModel { get; set; }
        [Inject] public StopAmbienceSignal StopAmbienceSignal { get; set; }
        [Inject] public bool MusicSettingState { get; set; }
        [Inject] public SaveSettingsModelSignal SaveSettingsModelSignal { get; set; }

        public override void Execute()
        {
            SettingsModel.MusicEnabled = MusicSettingState;

            if (MusicSettingState)
            {
                ChangeAmbienceSignal.Dispatch();
                ResumeAmbienceSignal.Dispatch();
            }
            else
            {
                StopAmbienceSignal.Dispatch();
            }

            // Runs after the model field is written in either branch, so the saved data always
            // carries the new music flag.
            SaveSettingsModelSignal.Dispatch();
        }
    }
}
