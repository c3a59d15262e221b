using System.Collections.Generic;
using jalnemex.strategy.entity;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// The menu actions offered for each entity type in each of its states, in the order the
    /// buttons show.
    /// </summary>
    public class EntityMenuSetModel
    {
        /// <summary>
        /// Columns of a row: the entity type, the state, then one action a column.
        /// </summary>
        private enum EntryColumns { EntityType, EntityState, FirstAction }

        public Dictionary<EntityType, Dictionary<EntityStateType, List<EntityActionType>>> EntityActionsForStateInstances;

        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        /// <summary>
        /// Reads the menu table again from scratch; empty action cells are skipped. A second row for
        /// the same type and state throws.
        /// </summary>
        public void Initialize()
        {
            EntityActionsForStateInstances = new Dictionary<EntityType, Dictionary<EntityStateType, List<EntityActionType>>>();
            var rows = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.EntityMenuModels), true);
            foreach (var row in rows)
            {
                var entityType = EnumParser.GetEnumElementFromName<EntityType>(row[(int)EntryColumns.EntityType]);
                var entityState = EnumParser.GetEnumElementFromName<EntityStateType>(row[(int)EntryColumns.EntityState]);
                var actions = new List<EntityActionType>();
                for (int i = (int)EntryColumns.FirstAction; i < row.Length; i++)
                {
                    if (string.IsNullOrEmpty(row[i].Trim()))
                    {
                        continue;
                    }

                    actions.Add(EnumParser.GetEnumElementFromName<EntityActionType>(row[i].Trim()));
                }

                Dictionary<EntityStateType, List<EntityActionType>> actionsForState;
                if (!EntityActionsForStateInstances.TryGetValue(entityType, out actionsForState))
                {
                    actionsForState = new Dictionary<EntityStateType, List<EntityActionType>>();
                    EntityActionsForStateInstances.Add(entityType, actionsForState);
                }

                actionsForState.Add(entityState, actions);
            }
        }
    }
}
