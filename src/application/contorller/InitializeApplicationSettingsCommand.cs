/*
 * Applies frame rate, vsync and sleep settings on every start. On a first launch it turns high
 * definition off for the listed iPhone model string or for Android devices under 700 MB of memory,
 * then dispatches the first-launch signal. It ends by broadcasting the current high-definition
 * setting either way.
 */
using jalnemex.strategy.log;
using jalnemex.strategy.settings;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.application.contorller
{
    public class InitializeApplicationSettingsCommand : Command
    {
        [Inject]
        public ApplicationModel ApplicationModel { get; set; }

		[Inject]
		public ChangedQualitySettingSignal ChangedQualitySettingSignal{ get; set; }

		[Inject]
		public SettingsModel SettingsModel{ get; set; }

		[Inject]
		public ApplicationLoadedForFirstTimeSignal ApplicationLoadedForFirstTimeSignal{ get; set; }

        private const string IPHONE_4 = "iPhone3,1";

        public override void Execute()
        {
            Application.targetFrameRate = 60;

            // With vsync off, targetFrameRate is what governs the frame rate.
            QualitySettings.vSyncCount = 0;

            Screen.sleepTimeout = SleepTimeout.NeverSleep;

			if (this.ApplicationModel.LoadedForFirstTime) 
			{
				string modelName = SystemInfo.deviceModel.ToString();

                // systemMemorySize is in megabytes, so an Android device reporting 512 is switched
                // to lower quality while one reporting 1024 keeps its setting.
                if (modelName == IPHONE_4 || ((Application.platform == RuntimePlatform.Android && SystemInfo.systemMemorySize < 700)))
                {
                    SettingsModel.HighDefinitionEnabled = false;
                }

				// Records the first launch (its time and first session) once the check has read it.
				ApplicationLoadedForFirstTimeSignal.Dispatch();
			}

			// Sent whether or not the first-launch branch ran, so listeners get either the saved
			// setting or the lowered one.
			ChangedQualitySettingSignal.Dispatch (SettingsModel.HighDefinitionEnabled);
        }
    }
}
