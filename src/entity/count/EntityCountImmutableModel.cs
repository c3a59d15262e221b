/*
 * Holds, for one entity type, how many extra entities each level allows, parsed from one CSV row,
 * and answers per-level and cumulative count queries.
 */
using System.Text;
using System.Collections.Generic;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using UnityEngine;

namespace jalnemex.strategy.entity.count
{
	public class EntityCountImmutableModel
	{
		private enum EntryColumns
		{
			EntityType = 0,
			LevelCount = 1,
			LevelSpecificDataStart = 2
		}

		public EntityType EntityType{ get; private set; }

		private int LevelCount{ get; set; }

		public List<int> AdditionalCounts;

		/// <summary>
		/// Row layout: column 0 is the type name, column 1 the level count N, then N integer
		/// counts. A shorter row throws IndexOutOfRangeException and a non-numeric cell throws
		/// FormatException.
		/// </summary>
		public EntityCountImmutableModel (string[] entry, EnumParser parser)
		{
			EntityType = parser.GetEnumElementFromName<EntityType> (entry [(int)EntryColumns.EntityType]);

			LevelCount = int.Parse (entry [(int)EntryColumns.LevelCount]);

			int columnIndex = (int)EntryColumns.LevelSpecificDataStart;

			AdditionalCounts = new List<int> ();

			for (int i = 0; i < LevelCount; i++) {
				AdditionalCounts.Add (int.Parse (entry [columnIndex + i]));
			}
		}

		public int GetAdditionalEntityCount (int level)
		{
			// Out-of-range levels give 0.
			return level >= 0 && level < LevelCount ? AdditionalCounts [level] : 0;
		}

		/// <summary>
		/// Sums the counts for levels 0 through level; with counts [1,0,2], level 2 gives 3, and a
		/// level outside 0..N-1 gives 0 rather than the total.
		/// </summary>
		public int GetCumulativeEntityCount (int level)
		{
			int totalMaximumBuilders = 0;

			if (level >= 0 && level < LevelCount) {
				for (int i = 0; i <= level; i++) {
					totalMaximumBuilders += AdditionalCounts [i];
				}
			}

			return totalMaximumBuilders;
		}

		/// <summary>
		/// Finds the first level whose cumulative count reaches entityCount. From that level, or
		/// from the next one on an exact match, it returns the first level whose own count is
		/// positive, or -1 if none. With counts [1,0,2]: 0 gives 0, 1 and 2 give 2, and 3 gives -1.
		/// </summary>
		public int GetRequiredLevel (int entityCount)
		{
			int emptyLevelCount = GetAdditionalEntityCount (0) - 1;

			int requiredLevel = -1;

			for (int i = 0; i < LevelCount; i++) {

				int buildersTotalForLevel = GetCumulativeEntityCount (i);

				if (buildersTotalForLevel >= entityCount) {

					int j = i;

					if (buildersTotalForLevel == entityCount) {
						j++;
					}

					for (; j < LevelCount; j++) {

						if (GetAdditionalEntityCount (j) > 0) {
							requiredLevel = j;
							break;
						}
					}

					break;
				}
			}

			return requiredLevel;
		}

		public override string ToString ()
		{
			StringBuilder stringBuilder = new StringBuilder ();


			foreach (int a in AdditionalCounts) {
				stringBuilder.Append (a).Append (",");
			}

			string additionalCounts = stringBuilder.ToString ();

			// Formats as type, level count, then each count followed by a comma.
			return string.Format ("{0} {1} {2}", EntityType, LevelCount, additionalCounts);
		}
	}
}
