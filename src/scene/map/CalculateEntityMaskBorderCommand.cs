/*
 * Builds the border mask around map entities whose type is listed in
 * EntityBorderModel.EntityTypes. Execute clears the stored mask and keeps only bordered entity ids
 * from MapModel.EntityMask; other ids become -1. It then marks as 1 every cell whose 3x3
 * neighbourhood holds a value of 1 or more, and replaces each cell with the value of the first
 * matching autotile rule. The result is copied into EntityBorderModel.Mask in place, and then
 * EntityBorderChangedSignal fires. Every pass indexes cells as row * ColumnCount + column.
 */
using System;
using jalnemex.strategy.entity;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.map
{
	public class CalculateEntityMaskBorderCommand : Command
	{
		[Inject] public MapModel MapModel { get; set; }
		[Inject] public EntityBorderModel EntityBorderModel { get; set; }
		[Inject] public EntitySetModel EntitySetModel { get; set; }

		[Inject] public EntityBorderChangedSignal EntityBorderChangedSignal { get; set; }

		public override void Execute()
		{
			// init mask
			if (EntityBorderModel.Mask == null)
			{
				// The array is allocated once, sized like the entity mask; later runs overwrite
				// this same array instead of replacing it.
				EntityBorderModel.Mask = new Int32[MapModel.EntityMask.Length];
			}
			for (int i = 0; i < EntityBorderModel.Mask.Length; i++ )
			{
				EntityBorderModel.Mask[i] = 0;
			}

			Int32[] mask = RemoveBorderlessEntitiesFromMask();
			mask = DilateAndBinarizeMask(ref mask);
			mask = AutotileMask(ref mask);
			for (int i = 0; i < EntityBorderModel.Mask.Length; i++)
			{
				EntityBorderModel.Mask[i] = mask[i];
			}

			EntityBorderChangedSignal.Dispatch();
		}

		private Int32[] AutotileMask(ref Int32[] mask)
		{
			Int32[] autotileMask = new Int32[MapModel.EntityMask.Length];
			Int32 index;
			for (int y = 0; y < MapModel.RowCount; y++)
			{
				for (int x = 0; x < MapModel.ColumnCount; x++)
				{
					index = y * MapModel.ColumnCount + x;
					autotileMask[index] = Autotile(ref mask, x, y);
				}
			}
			return autotileMask;
		}

		/// <summary>
		/// Returns the value of the first rule whose 3x3 pattern equals the cell's neighbourhood.
		/// If no rule matches, it returns the cell's own dilated value (0 or 1).
		/// </summary>
		private Int32 Autotile(ref Int32[] mask, Int32 x, Int32 y)
		{
			Int32 result = mask[y * MapModel.ColumnCount + x];
			Int32 index = 0;
			Int32 maskTile = 0;
			Int32 startColumn = Mathf.Max(0, x - 1);
			Int32 startRow = Mathf.Max(0, y - 1);
			Int32 endColumn = Mathf.Min(MapModel.ColumnCount - 1, x + 1);
			Int32 endRow = Mathf.Min(MapModel.RowCount - 1, y + 1);
			Int32 row = 0;
			Int32 column = 0;
			Boolean ruleFound = false;
			for (int i = 0; i < EntityBorderModel.AutotileRules.Length && !ruleFound; i++)
			{
				ruleFound = true;
				AutotileRule autotileRule = EntityBorderModel.AutotileRules[i];
				// row and column index the rule's 3x3 pattern. At a map edge they start at 1, so
				// neighbours outside the map are never compared and match any pattern entry. For
				// example, y = 0 gives startRow 0 and row 1.
				row = startRow - (y - 1);
				for (int maskRow = startRow; maskRow <= endRow; maskRow++)
				{
					column = startColumn - (x - 1);
					for (int maskColumn = startColumn; maskColumn <= endColumn; maskColumn++)
					{
						index = maskRow * MapModel.ColumnCount + maskColumn;
						maskTile = row * 3 + column;
						if (mask[index] != autotileRule.Mask[maskTile])
						{
							ruleFound = false;
						}
						column++;
					}
					row++;
				}

				if (ruleFound)
				{
					result = autotileRule.Value;
				}
			}
			return result;
		}

		public Int32[] DilateAndBinarizeMask(ref Int32[] mask)
		{
			Int32[] dilatedMask = new Int32[MapModel.EntityMask.Length];
			Int32 index;
			for (int y = 0; y < MapModel.RowCount; y++)
			{
				for (int x = 0; x < MapModel.ColumnCount; x++)
				{
					index = y * MapModel.ColumnCount + x;
					dilatedMask[index] = Dilate(ref mask, x, y);
				}
			}
			return dilatedMask;
		}

		/// <summary>
		/// Copies the entity mask and turns ids whose entity type has no border into -1; negative
		/// entries pass through unchanged.
		/// </summary>
		public Int32[] RemoveBorderlessEntitiesFromMask()
		{
			Int32[] newMask = new Int32[MapModel.EntityMask.Length];
			EntityType entityType;
			Int32 id;

			for (int i = 0; i < MapModel.EntityMask.Length; i++)
			{
				if (MapModel.EntityMask[i] >= 0)
				{
					id = MapModel.EntityMask[i];
					entityType = EntitySetModel.GetEntityModelByID(id).Type;
					if (EntityBorderModel.EntityTypes.Contains(entityType))
					{
						newMask[i] = MapModel.EntityMask[i];
					}
					else
					{
						newMask[i] = -1;
					}
				}
				else
				{
					newMask[i] = MapModel.EntityMask[i];
				}
			}

			return newMask;
		}

		/// <summary>
		/// Returns 1 if any cell in the 3x3 block around (x, y), clipped to the map, holds 1 or
		/// more, and 0 otherwise. The loops stop at the first hit.
		/// </summary>
		public Int32 Dilate(ref Int32[] mask, Int32 x, Int32 y)
		{
			Int32 result = 0;
			Int32 index = 0;
			Int32 startColumn = Mathf.Max(0, x - 1);
			Int32 startRow = Mathf.Max(0, y - 1);
			Int32 endColumn = Mathf.Min(MapModel.ColumnCount - 1, x + 1);
			Int32 endRow = Mathf.Min(MapModel.RowCount - 1, y + 1);

			for (int r = startRow; r <= endRow && result == 0; r++)
			{
				for (int c = startColumn; c <= endColumn && result == 0; c++)
				{
					index = r * MapModel.ColumnCount + c;
					if (mask[index] >= 1)
					{
						result = 1;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Draws two diagonals per tile for 1000 seconds. Blue or green shows whether the border
		/// mask is 1; red or magenta shows whether an entity occupies the tile.
		/// </summary>
		private void DrawDebugLines()
		{
			Int32 index;

			Vector3 from = Vector3.zero;
			Vector3 to = Vector3.zero;

			for (int r = 0; r < MapModel.RowCount; r++)
			{
				for (int c = 0; c < MapModel.ColumnCount; c++)
				{
					index = r * MapModel.ColumnCount + c;
					
					from.Set(c, r, -10);
					to.Set(from.x + 1, from.y + 1, -10);
					Debug.DrawLine(from, to, EntityBorderModel.Mask[index] == 1 ? Color.blue : Color.green, 1000f);

					from.Set(c, r + 1, -10);
					to.Set(from.x + 1, from.y - 1, -10);
					Debug.DrawLine(from, to, MapModel.EntityMask[index] >= 0 ? Color.red : Color.magenta, 1000f);
				}
			}
		}
	}
}
