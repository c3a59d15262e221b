/*
 * Holds one dialog configuration record: a dialog type and its path.
 */
using jalnemex.core;

namespace jalnemex.strategy.entity.dialog
{
    public class DialogConfigEntry : IHaveID
    {
        public DialogType DialogType;
        public string Path;

        public int ID { get; set; }
    }
}
