/*
 * Holds the data for drawing borders around map entities. This covers fade and stay timings, the
 * per-cell border mask that CalculateEntityMaskBorderCommand fills, and tile descriptions loaded
 * by EntityBorderModelDeserializer. It also holds the entity types that get a border and the
 * ordered 3x3 autotile rules that turn the dilated 0/1 mask into tile values. GetMaskID reads one
 * cell of the finished mask by map coordinate.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.core;
using UnityEngine;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.scene.map
{
    /// <summary>
    /// Pairs a 3x3 neighbourhood pattern with the tile value chosen when that pattern matches.
    /// </summary>
    public struct AutotileRule
    {
        /// <summary>
        /// Nine entries, row by row from row y - 1 to row y + 1, each row from column x - 1 to x +
        /// 1; index 4 is the cell itself. Entries are compared for equality against the dilated
        /// mask, so they are 0 or 1.
        /// </summary>
        public Int32[] Mask;
        /// <summary>
        /// Value written into the border mask for the cell when the pattern matches.
        /// </summary>
        public Int32 Value;

        public AutotileRule(Int32[] mask, Int32 value)
        {
            Mask = mask;
            Value = value;
        }
    }

	public class EntityBorderModel
	{
		public Single FadeInDuration = 1f;
		public Single FadeOutDuration = 1f;
		public Single StayDurationInHomesite = 5f;
		public Single StayDurationInBattlesite = 2f;
		/// <summary>
		/// Per-cell tile values indexed row * ColumnCount + column. It stays null until the first
		/// border calculation, and holds 0 where no border is drawn.
		/// </summary>
		public Int32[] Mask;
		/// <summary>
		/// Null until the deserializer assigns it, with one entry per cardinal point type read from
		/// the data.
		/// </summary>
		public Dictionary<CardinalPointType, TileImmutableViewModel> Descriptions;
        /// <summary>
        /// Only entities of these types keep their ids in the mask before dilation; all other
        /// entities are treated like empty cells.
        /// </summary>
        public List<EntityType> EntityTypes = new List<EntityType>()
        {
            EntityType.Headquarters,
            EntityType.BuildersDock,
            EntityType.WaterPump,
            EntityType.WaterStorage,
            EntityType.GoldMine,
            EntityType.GoldStorage,
            EntityType.AllianceHome,
            EntityType.ArmyCamp,
            EntityType.TrainingCenter,
            EntityType.ArmyLaboratory,
            EntityType.Turret,
            EntityType.SniperTower,
            EntityType.Wall,
            EntityType.MineLauncher,
            EntityType.AirDefence,
            EntityType.FlameThrower,
            EntityType.RocketLauncher,
        };

        /// <summary>
        /// Rules are tried in order and the first match wins. Inside the map, at most one exact
        /// pattern can match; at edges, clipped entries are ignored, so the order decides. Every
        /// pattern has its centre at 1, so a cell that is 0 after dilation stays 0, and a 1 cell
        /// with no match keeps 1. For example, all eight neighbours at 1 gives 1, and only the (x -
        /// 1, y - 1) neighbour at 0 gives 2. At x = 0 with all in-map neighbours at 1, the first
        /// rule still matches and gives 1.
        /// </summary>
        public AutotileRule[] AutotileRules = new AutotileRule[]
		{
            new AutotileRule(new Int32[] {1, 1, 1,
                                          1, 1, 1,
                                          1, 1, 1 }, 1),
            new AutotileRule(new Int32[] {0, 1, 1,
                                          1, 1, 1,
                                          1, 1, 1 }, 2),
            new AutotileRule(new Int32[] {1, 1, 0,
                                          1, 1, 1,
                                          1, 1, 1 }, 3),
            new AutotileRule(new Int32[] {1, 1, 1,
                                          1, 1, 1,
                                          1, 1, 0 }, 4),
            new AutotileRule(new Int32[] {1, 1, 1,
                                          1, 1, 1,
                                          0, 1, 1 }, 5),
            new AutotileRule(new Int32[] {1, 1, 0,
                                          1, 1, 1,
                                          0, 1, 1 }, 15),
            new AutotileRule(new Int32[] {0, 1, 1,
                                          1, 1, 1,
                                          1, 1, 0 }, 14),
            new AutotileRule(new Int32[] {0, 0, 0,
                                          0, 1, 1,
                                          0, 1, 1 }, 6),
            new AutotileRule(new Int32[] {1, 0, 0,
                                          0, 1, 1,
                                          0, 1, 1 }, 6),
            new AutotileRule(new Int32[] {0, 0, 0,
                                          0, 1, 1,
                                          1, 1, 1 }, 6),
            new AutotileRule(new Int32[] {0, 0, 1,
                                          0, 1, 1,
                                          0, 1, 1 }, 6),
            new AutotileRule(new Int32[] {0, 0, 1,
                                          0, 1, 1,
                                          1, 1, 1 }, 6),
            new AutotileRule(new Int32[] {1, 0, 0,
                                          1, 1, 1,
                                          0, 1, 1 }, 22),
            new AutotileRule(new Int32[] {1, 1, 0,
                                          0, 1, 1,
                                          0, 1, 1 }, 18),
            new AutotileRule(new Int32[] {0, 0, 0,
                                          1, 1, 1,
                                          1, 1, 1 }, 7),
            new AutotileRule(new Int32[] {0, 0, 1,
                                          1, 1, 1,
                                          1, 1, 1 }, 7),
            new AutotileRule(new Int32[] {1, 0, 0,
                                          1, 1, 1,
                                          1, 1, 1 }, 7),
            new AutotileRule(new Int32[] {1, 0, 1,
                                          1, 1, 1,
                                          1, 1, 1 }, 7),
            new AutotileRule(new Int32[] {0, 0, 0,
                                          1, 1, 0,
                                          1, 1, 0 }, 8),
            new AutotileRule(new Int32[] {0, 0, 1,
                                          1, 1, 0,
                                          1, 1, 0 }, 8),
            new AutotileRule(new Int32[] {0, 1, 1,
                                          1, 1, 0,
                                          1, 1, 0 }, 16),
            new AutotileRule(new Int32[] {0, 0, 1,
                                          1, 1, 1,
                                          1, 1, 0 }, 20),
            new AutotileRule(new Int32[] {0, 0, 0,
                                          1, 1, 0,
                                          1, 1, 1 }, 8),
            new AutotileRule(new Int32[] {1, 0, 0,
                                          1, 1, 0,
                                          1, 1, 0 }, 8),
            new AutotileRule(new Int32[] {1, 0, 0,
                                          1, 1, 0,
                                          1, 1, 1 }, 8),
            new AutotileRule(new Int32[] {1, 1, 0,
                                          1, 1, 0,
                                          1, 1, 0 }, 9),
            new AutotileRule(new Int32[] {1, 1, 1,
                                          1, 1, 0,
                                          1, 1, 0 }, 9),
            new AutotileRule(new Int32[] {1, 1, 0,
                                          1, 1, 0,
                                          1, 1, 1 }, 9),
            new AutotileRule(new Int32[] {1, 1, 1,
                                          1, 1, 0,
                                          1, 1, 1 }, 9),
            new AutotileRule(new Int32[] {1, 1, 0,
                                          1, 1, 0,
                                          0, 0, 0 }, 10),
            new AutotileRule(new Int32[] {1, 1, 0,
                                          1, 1, 0,
                                          0, 0, 1 }, 10),
            new AutotileRule(new Int32[] {1, 1, 0,
                                          1, 1, 1,
                                          0, 0, 1 }, 19),
            new AutotileRule(new Int32[] {1, 1, 0,
                                          1, 1, 0,
                                          0, 1, 1 }, 23),
            new AutotileRule(new Int32[] {1, 1, 0,
                                          1, 1, 0,
                                          1, 0, 0 }, 10),
            new AutotileRule(new Int32[] {1, 1, 1,
                                          1, 1, 0,
                                          0, 0, 0 }, 10),
            new AutotileRule(new Int32[] {1, 1, 1,
                                          1, 1, 0,
                                          1, 0, 0 }, 10),
            new AutotileRule(new Int32[] {1, 1, 1,
                                          1, 1, 1,
                                          0, 0, 0 }, 11),
            new AutotileRule(new Int32[] {1, 1, 1,
                                          1, 1, 1,
                                          1, 0, 0 }, 11),
            new AutotileRule(new Int32[] {1, 1, 1,
                                          1, 1, 1,
                                          0, 0, 1 }, 11),
            new AutotileRule(new Int32[] {1, 1, 1,
                                          1, 1, 1,
                                          1, 0, 1 }, 11),
            new AutotileRule(new Int32[] {0, 1, 1,
                                          0, 1, 1,
                                          0, 0, 0 }, 12),
            new AutotileRule(new Int32[] {0, 1, 1,
                                          0, 1, 1,
                                          1, 0, 0 }, 12),
            new AutotileRule(new Int32[] {0, 1, 1,
                                          1, 1, 1,
                                          1, 0, 0 }, 17),
            new AutotileRule(new Int32[] {0, 1, 1,
                                          0, 1, 1,
                                          1, 1, 0 }, 21),
            new AutotileRule(new Int32[] {0, 1, 1,
                                          0, 1, 1,
                                          0, 0, 1 }, 12),
            new AutotileRule(new Int32[] {1, 1, 1,
                                          0, 1, 1,
                                          0, 0, 0 }, 12),
            new AutotileRule(new Int32[] {1, 1, 1,
                                          0, 1, 1,
                                          0, 0, 1 }, 12),
            new AutotileRule(new Int32[] {0, 1, 1,
                                          0, 1, 1,
                                          0, 1, 1 }, 13),
            new AutotileRule(new Int32[] {1, 1, 1,
                                          0, 1, 1,
                                          0, 1, 1 }, 13),
            new AutotileRule(new Int32[] {0, 1, 1,
                                          0, 1, 1,
                                          1, 1, 1 }, 13),
            new AutotileRule(new Int32[] {1, 1, 1,
                                          0, 1, 1,
                                          1, 1, 1 }, 13),
		};

        /// <summary>
        /// Reads the mask at FloorToInt(coordinate.Y * ColumnCount + coordinate.X) and returns -1
        /// when that index lies outside the mask. For example, Y = 2 and X = 3 with 10 columns
        /// reads index 23.
        /// </summary>
        public Int32 GetMaskID(Coordinate coordinate, Int32 ColumnCount)
        {
            Int32 result = -1;
            Int32 index = Mathf.FloorToInt(coordinate.Y * ColumnCount + coordinate.X);
            if (index >= 0 && index < Mask.Length)
            {
                result = Mask[index];
            }
            return result;
        }
    }
}
