/*
 * Reads the building sound table into the sound model. Each CSV row holds entity type, building
 * sound type, path, volume and repeat, in that column order. EnumParser matches the two enum
 * columns by name.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.serialization;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace jalnemex.strategy.sound {
    public class BuildingSoundImmutableModelDeserializer : IDeserializer<SoundSetModel, string> {
        private enum EntryColumns {
            EntityType,
            BuildingSoundType,
            Path,
            Volume,
            Repeat,
        }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        public SoundSetModel Deserialize(string data) {
            // Only the two-argument overload is implemented, and this one throws, so the model to
            // fill must be passed in.
            throw new NotImplementedException();
        }

        public void Deserialize(string data, SoundSetModel instance) {
            var dataList = CSVFileParserService.GetRowDataListFromDataString(data, true);

            var list = new List<BuildingSoundImmutableModel>();

            foreach (var entry in dataList) {
                var entityType = EnumParser.GetEnumElementFromName<EntityType>(entry[(int) EntryColumns.EntityType]);
                var model = new BuildingSoundImmutableModel(entityType) {
                    Type = EnumParser.GetEnumElementFromName<BuildingSoundType>(entry[(int) EntryColumns.BuildingSoundType]),
                    Path = entry[(int) EntryColumns.Path],
                    Volume = float.Parse(entry[(int) EntryColumns.Volume], CultureInfo.InvariantCulture),
                    Repeat = bool.Parse(entry[(int) EntryColumns.Repeat]),
                };
                list.Add(model);
            }

            // The model's list is replaced rather than appended to, so a repeat load discards
            // earlier entries.
            instance.BuildingSoundDescriptions = list;
        }
    }
}
