/*
 * Builds a lookup from DialogType to its dialog description. Initialize loads the entity dialog
 * description resource, splits it into rows with the CSV parser and parses each row into an
 * EntityDialogViewImmutableModel. Initialize must run after injection and before any lookup, since
 * the dictionary is null until then.
 */
using System.Collections.Generic;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using UnityEngine;

namespace jalnemex.strategy.entity.dialog {
    public class EntityDialogViewSetModel {
        public Dictionary<DialogType, EntityDialogViewImmutableModel> EntityDialogDescriptions;
        [Inject] public CSVFileParserService csvFileParserService { get; set; }
        [Inject] public ResourceLoaderService ResourceLoaderService { get; set; }
        [Inject] public EnumParser EnumParser { get; set; }

        public void Initialize() {
            List<string[]> dataList =
                csvFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.EntityDialogDescriptions));
            ParseEntityDialogDescriptions(dataList);
        }

        private void ParseEntityDialogDescriptions(List<string[]> list) {
            // A fresh dictionary is made on each call, so running Initialize again drops earlier
            // entries.
            EntityDialogDescriptions = new Dictionary<DialogType, EntityDialogViewImmutableModel>();
            EntityDialogViewImmutableModel model;
            foreach (var entry in list) {
                model = new EntityDialogViewImmutableModel(entry, EnumParser);
                // The first row for a dialog type wins; later duplicates are only logged.
                if (!EntityDialogDescriptions.ContainsKey(model.DialogType)) {
                    EntityDialogDescriptions.Add(model.DialogType, model);
                } else {
                    Debug.Log($"{model.DialogType} already present in EntityDialogDescriptions");
                }
            }
        }

        /// <summary>
        /// An unknown type gives null rather than an exception.
        /// </summary>
        public EntityDialogViewImmutableModel GetEntityDialogDescription(DialogType dialogType) {
            return EntityDialogDescriptions.ContainsKey(dialogType) ? EntityDialogDescriptions[dialogType] : null;
        }
    }
}
