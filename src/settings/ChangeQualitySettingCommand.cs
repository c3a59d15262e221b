/*
 * Stores the high-definition flag in the settings model, turns it into a Unity quality level, and
 * then dispatches a save.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.settings
{
    public class ChangeQualitySettingCommand : Command
    {
        [Inject] public SettingsModel SettingsModel { get; set; }
        [Inject] public bool QualitySettingState { get; set; }
        [Inject] public SaveSettingsModelSignal SaveSettingsModelSignal { get; set; }

        public override void Execute()
        {
            SettingsModel.HighDefinitionEnabled = QualitySettingState;
            UpdateQualityLevel();
            SaveSettingsModelSignal.Dispatch();
        }

        public void UpdateQualityLevel()
        {
            // The flag is mapped to a quality index: false gives 0 and true gives 1.
            int newQualityLevel = 0;

            if(SettingsModel.HighDefinitionEnabled)
            {
                newQualityLevel = 1;
            }

            // Skips the call when that level is already current. Passing true to SetQualityLevel
            // also applies expensive changes such as anti-aliasing.
            if(newQualityLevel != QualitySettings.GetQualityLevel())
            {
                QualitySettings.SetQualityLevel(newQualityLevel, true);
            }
        }
    }
}
