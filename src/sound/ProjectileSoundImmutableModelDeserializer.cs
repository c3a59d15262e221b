/*
 * Reads the projectile sound table into the sound model. Columns run entity type, projectile sound
 * type, path, volume and repeat. EnumParser maps both enum columns by their names.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.serialization;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace jalnemex.strategy.sound {
    public class ProjectileSoundImmutableModelDeserializer : IDeserializer<SoundSetModel, string> {
        private enum EntryColumns {
            EntityType,
            ProjectileSoundType,
            Path,
            Volume,
            Repeat,
        }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        public SoundSetModel Deserialize(string data) {
            // Unimplemented overload that throws; use the overload that takes the model to fill.
            throw new NotImplementedException();
        }

        public void Deserialize(string data, SoundSetModel instance) {
            var dataList = CSVFileParserService.GetRowDataListFromDataString(data, true);

            var list = new List<ProjectileSoundImmutableModel>();

            foreach (var entry in dataList) {
                var entityType = EnumParser.GetEnumElementFromName<EntityType>(entry[(int) EntryColumns.EntityType]);
                var model = new ProjectileSoundImmutableModel(entityType) {
                    Type = EnumParser.GetEnumElementFromName<ProjectileSoundType>(entry[(int) EntryColumns.ProjectileSoundType])
,
                    Path = entry[(int) EntryColumns.Path],
                    Volume = float.Parse(entry[(int) EntryColumns.Volume], CultureInfo.InvariantCulture),
                    Repeat = bool.Parse(entry[(int) EntryColumns.Repeat]),
                };
                list.Add(model);
            }

            // Assigning a new list replaces whatever projectile sounds the model held before.
            instance.ProjectileSoundDescriptions = list;
        }
    }
}
