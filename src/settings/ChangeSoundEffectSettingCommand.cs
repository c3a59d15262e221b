/*
 * Writes the sound-effects flag into the settings model. Playing effects are stopped only when the
 * flag turns effects off, and a save is dispatched in both cases.
 */
using jalnemex.strategy.sound;
using strange.extensions.command.impl;

namespace jalnemex.strategy.settings
{
    public class ChangeSoundEffectSettingCommand : Command
    {
        [Inject] public SettingsModel SettingsModel { get; set; }
        [Inject] public StopSfxSignal StopSfxSignal { get; set; }
        [Inject] public bool EffectSettingState { get; set; }
        [Inject] public SaveSettingsModelSignal SaveSettingsModelSignal { get; set; }

        public override void Execute()
        {
            SettingsModel.SoundEffectsEnabled = EffectSettingState;

            // Enabling effects sends no sound signal; only disabling does.
            if(!EffectSettingState)
            {
                StopSfxSignal.Dispatch();
            }

            SaveSettingsModelSignal.Dispatch();
        }
    }
}
