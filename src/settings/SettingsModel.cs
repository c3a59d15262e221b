/*
 * Shared holder of the three settings flags, written by commands and saved as CSV.
 */
namespace jalnemex.strategy.settings
{
    public class SettingsModel
    {
        public bool MusicEnabled;
        public bool SoundEffectsEnabled;
        public bool HighDefinitionEnabled;
    }
}
