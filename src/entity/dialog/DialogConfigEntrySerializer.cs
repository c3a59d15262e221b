/*
 * Builds a DialogConfigEntry from one JSON config row. It reads the dialog type by enum name and
 * the path from the "Prefab Path" key. Serializing back to JSON does nothing.
 */
using Assets.Scripts.serialization.universal;
using LitJson;

namespace jalnemex.strategy.entity.dialog
{
    public class DialogConfigEntrySerializer : ISerializer<DialogConfigEntry>
    {
        public void Serialize(DialogConfigEntry value, JsonData jsonData)
        {
        }

        public DialogConfigEntry Deserialize(JsonData jsonData) {
            var entry = new DialogConfigEntry
            {
                DialogType = jsonData.StringtoEnum<DialogType>("DialogType"),
                Path = jsonData.GetByKey("Prefab Path").TryString()
            };
            return entry;
        }
    }
}
