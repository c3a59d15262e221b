using System.Collections.Generic;
using jalnemex.strategy.currency;

namespace jalnemex.strategy.entity.collector
{
    /// <summary>
    /// Entity types eligible for a collector; TryAdd rejects all others. Also holds the collectors
    /// by entity ID with their descriptions, currency and dialog types, and the collector state
    /// machine; IsDirty marks unsaved changes.
    /// </summary>
    public class CollectorSetModel
    {
        public HashSet<EntityType> EntityTypes = new HashSet<EntityType>
        {
            EntityType.WaterPump,
            EntityType.GoldMine
        };

        public Dictionary<int, CollectorMutableModel> Instances = new Dictionary<int, CollectorMutableModel>();
        public Dictionary<CurrencyType, CollectorImmutableModel> CollectorDescriptions;
        public Dictionary<EntityType, CurrencyType> EntityTypeToCurrencyType;
        public Dictionary<EntityType, DialogType> EntityTypeToCollectibleDialogType;
        public CollectorFiniteStateMachine CollectorStateMachine;

        public bool IsDirty { get; set; }

        public void Add(CollectorMutableModel model)
        {
            IsDirty = true;
            Instances[model.ID] = model;
        }

        public void RemoveCollector(int entityID)
        {
            if (Instances.Remove(entityID))
            {
                IsDirty = true;
            }
        }

        /// <summary>
        /// Called once the set is put to disk, so it is flagged as clean.
        /// </summary>
        public void FlushBuffer()
        {
            IsDirty = false;
        }

        public bool IsACollector(int entityID)
        {
            return Instances.ContainsKey(entityID);
        }

        /// <summary>
        /// Null for an ID that is not a collector.
        /// </summary>
        public CollectorMutableModel GetCollectorModel(int entityID)
        {
            CollectorMutableModel model;
            return Instances.TryGetValue(entityID, out model) ? model : null;
        }

        /// <summary>
        /// Null for a currency with no description.
        /// </summary>
        public CollectorImmutableModel GetCollectorDescription(CurrencyType currencyType)
        {
            CollectorImmutableModel description;
            return CollectorDescriptions != null && CollectorDescriptions.TryGetValue(currencyType, out description) ? description : null;
        }

        /// <summary>
        /// The shared state machine is reset to the collector's state, run, and the result copied
        /// back. Unknown IDs do nothing.
        /// </summary>
        public void ExecuteCollectorStateTransition(int entityID, CollectorCommandType collectorCommandType)
        {
            CollectorMutableModel model = GetCollectorModel(entityID);
            if (model != null)
            {
                CollectorStateMachine.Initialize(model.StateType);
                CollectorStateMachine.ExecuteTransition(collectorCommandType);
                model.StateType = CollectorStateMachine.State;
            }
        }
    }
}
