/*
 * Read-only pairing of a DialogType with a path, built from one parsed CSV row; ToString prints
 * both separated by a space.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.dialog;

namespace jalnemex.strategy.entity.dialog {
    public class EntityDialogViewImmutableModel {
        private enum EntryColumns {
            DialogType = 0,
            Path = 1
        }

        /// <summary>
        /// The row needs at least two columns: the dialog type name, resolved by EnumParser, then
        /// the path.
        /// </summary>
        public EntityDialogViewImmutableModel(string[] entry, EnumParser parser) {
            DialogType = parser.GetEnumElementFromName<DialogType>(entry[(int) EntryColumns.DialogType]);
            Path = entry[(int) EntryColumns.Path];
        }

        public DialogType DialogType { get; private set; }
        public string Path { get; private set; }

        public override string ToString() {
            return $"{DialogType} {Path}";
        }
    }
}
