/*
 * Holds one currency's collector figures for each level, parsed from a string row: capacity,
 * production rate and collection threshold. The row begins with the currency type and a level
 * count, followed by three blocks with that many values each. Level lookups return zero for any
 * level outside the parsed range. The constructor also builds a collector state machine from the
 * collector states and commands.
 */
using jalnemex.finiteStateMachine;
using jalnemex.strategy.currency;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Globalization;

namespace jalnemex.strategy.entity.collector
{
    public class CollectorImmutableModel
    {
        public CurrencyType Type { get; private set; }

        private int LevelCount { get; set; }

        public List<int> Capacities { get; set; }

        public List<float> ProductionRates { get; set; }

        public List<float> CollectionThresholds { get; set; }

        private CollectorFiniteStateMachine stateMachine;

        public CollectorImmutableModel(string[] entry, EnumParser parser)
        {
            Type = parser.GetEnumElementFromName<CurrencyType>(entry[(int)EntryColumns.Type]);
            LevelCount = int.Parse(entry[(int)EntryColumns.LevelCount]);

            // Values start in the third column. For example, with LevelCount 3 the capacities are
            // columns 2-4, the rates 5-7 and the thresholds 8-10.
            int baseIndex = (int)EntryColumns.LevelSpecificDataStart;

            Capacities = new List<int>();
            for (int i = 0; i < LevelCount; i++)
            {
                Capacities.Add(int.Parse(entry[baseIndex + i]));
            }

            int offset = baseIndex + LevelCount;

            ProductionRates = new List<float>();
            for (int i = 0; i < LevelCount; i++)
            {
                // InvariantCulture makes a decimal point parse the same way under any device
                // locale.
                ProductionRates.Add(float.Parse(entry[offset + i], CultureInfo.InvariantCulture));
            }

            offset = offset + LevelCount;

            CollectionThresholds = new List<float>();
            for (int i = 0; i < LevelCount; i++)
            {
                CollectionThresholds.Add(float.Parse(entry[offset + i], CultureInfo.InvariantCulture));
            }
            InitialiseStateMachine();
        }

        private void InitialiseStateMachine()
        {
            stateMachine = new CollectorFiniteStateMachine();
            // Empty only gets a directed transition; the other two entries are created through the
            // undirected method, with a command for each side.
            stateMachine.CreateDirectedTransition(CollectorStateType.Empty, CollectorCommandType.ToBelowCollectableThreshold, CollectorStateType.BelowCollectableThreshold);
            stateMachine.CreateUndirectedTransition(CollectorStateType.BelowCollectableThreshold, CollectorCommandType.ToEmpty, CollectorStateType.AboveCollectableThreshold, CollectorCommandType.ToBelowCollectableThreshold);
            stateMachine.CreateUndirectedTransition(CollectorStateType.BelowCollectableThreshold, CollectorCommandType.ToFull, CollectorStateType.Full, CollectorCommandType.ToBelowCollectableThreshold);
        }

        public int GetCapacity(int level)
        {
            // With three levels, level 2 returns the third capacity, while level 3 or -1 returns
            // 0.
            return level >= 0 && level < LevelCount ? Capacities[level] : 0;
        }

        public float GetProductionRate(int level)
        {
            return level >= 0 && level < LevelCount ? ProductionRates[level] : 0;
        }

        public float GetMaxProductionRate()
        {
            // The last entry is taken as the maximum, which assumes the rates are listed in rising
            // level order and that at least one level exists.
            return ProductionRates[ProductionRates.Count - 1];
        }

        internal int GetMaxCapacity()
        {
            return Capacities[Capacities.Count - 1];
        }

        public float GetCollectionThreshold(int level)
        {
            return level >= 0 && level < LevelCount ? CollectionThresholds[level] : 0;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (float capacity in Capacities)
            {
                sb.Append(capacity).Append(",");
            }
            string capacities = sb.ToString();
            // Clearing the builder lets it be reused for each list; every list ends with a
            // trailing comma.
            sb.Remove(0, sb.Length);
            foreach (float rate in ProductionRates)
            {
                sb.Append(rate).Append(",");
            }
            string rates = sb.ToString();
            sb.Remove(0, sb.Length);
            foreach (float thresholds in CollectionThresholds)
            {
                sb.Append(thresholds).Append(",");
            }
            string thresh = sb.ToString();
            return string.Format("{0} {1} {2} {3} {4}", Type, LevelCount, capacities, rates, thresh);
        }

        /// <summary>
        /// Fixed column positions; LevelSpecificDataStart (2) marks where the per-level blocks
        /// begin.
        /// </summary>
        private enum EntryColumns
        {
            Type,
            LevelCount,
            LevelSpecificDataStart
        }
    }
}
