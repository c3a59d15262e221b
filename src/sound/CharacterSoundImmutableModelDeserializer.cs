/*
 * Reads the character sound table into the sound model. Columns run entity type, character sound
 * type, path, volume and repeat. EnumParser resolves both enum columns by name.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.serialization;
using System;
using System.Collections.Generic;

namespace jalnemex.strategy.sound {
    public class CharacterSoundImmutableModelDeserializer : IDeserializer<SoundSetModel, string> {
        private enum EntryColumns {
            EntityType,
            CharacterSoundType,
            Path,
            Volume,
            Repeat,
        }

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        public SoundSetModel Deserialize(string data) {
            // This overload throws, so callers must use the overload that fills an existing
            // SoundSetModel.
            throw new NotImplementedException();
        }

        public void Deserialize(string data, SoundSetModel instance) {
            var dataList = CSVFileParserService.GetRowDataListFromDataString(data, true);

            var list = new List<CharacterSoundImmutableModel>();

            foreach (var entry in dataList) {
                var entityType = EnumParser.GetEnumElementFromName<EntityType>(entry[(int) EntryColumns.EntityType]);
                var model = new CharacterSoundImmutableModel(entityType) {
                    Type = EnumParser.GetEnumElementFromName<CharacterSoundType>(entry[(int) EntryColumns.CharacterSoundType]),
                    Path = entry[(int) EntryColumns.Path],
                    Volume = float.Parse(entry[(int) EntryColumns.Volume], System.Globalization.CultureInfo.InvariantCulture),
                    Repeat = bool.Parse(entry[(int) EntryColumns.Repeat]),
                };
                list.Add(model);
            }

            // The previous list is dropped, not merged, so each call leaves exactly the rows of
            // this data.
            instance.CharacterSoundDescriptions = list;
        }
    }
}
