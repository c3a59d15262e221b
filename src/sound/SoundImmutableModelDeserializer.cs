/*
 * Reads the UI sound table into a dictionary keyed by UI sound type. Its rows carry two more
 * columns than the entity sound tables, toned-down volume and override. Toned-down volume sits
 * between volume and repeat.
 */
using jalnemex.strategy.serialization;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace jalnemex.strategy.sound {
    public class SoundImmutableModelDeserializer : IDeserializer<SoundSetModel, string> {
        private enum EntryColumns {
            UISoundType,
            Path,
            Volume,
            TonedDownVolume,
            Repeat,
            Override,
        }

        #region api

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        public SoundSetModel Deserialize(string data) {
            // Throws when called; the model must be filled through the two-argument overload.
            throw new NotImplementedException();
        }

        public void Deserialize(string data, SoundSetModel instance) {
            var dataList = CSVFileParserService.GetRowDataListFromDataString(data, true);

            var dictionary = new Dictionary<UISoundType, SoundImmutableModel>();

            foreach (var entry in dataList) {
                var uiSoundType = EnumParser.GetEnumElementFromName<UISoundType>(entry[(int) EntryColumns.UISoundType]);
                var model = new SoundImmutableModel(uiSoundType) {
                    Path = entry[(int) EntryColumns.Path],
                    Volume = float.Parse(entry[(int) EntryColumns.Volume], CultureInfo.InvariantCulture),
                    TonedDownVolume = float.Parse(entry[(int) EntryColumns.TonedDownVolume], CultureInfo.InvariantCulture),
                    Repeat = bool.Parse(entry[(int) EntryColumns.Repeat]),
                    Override = bool.Parse(entry[(int) EntryColumns.Override]),
                };
                // Dictionary.Add throws on a repeated UI sound type, so each type may appear on
                // only one row.
                dictionary.Add(uiSoundType, model);
            }

            // The whole UI table is replaced, so earlier entries do not survive a reload.
            instance.UISoundDescriptions = dictionary;
        }

        #endregion
    }
}
