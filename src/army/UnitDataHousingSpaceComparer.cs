/*
 * Orders UnitData by housing space, largest first, through one shared instance that is created on
 * first access.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.army
{
	public class UnitDataHousingSpaceComparer : IComparer<UnitData>
	{
		private static UnitDataHousingSpaceComparer _default;

		public static UnitDataHousingSpaceComparer Default
		{
			get 
			{
				return _default ?? (_default = new UnitDataHousingSpaceComparer()); 
			}
		}

		public int Compare(UnitData x, UnitData y)
		{
			if (x == null || y == null) return 0;
			
			// Gives descending order: with x at 5 and y at 20 the result is 15, so x sorts after
			// y.
			return y.HousingSpace - x.HousingSpace;
		}
	}
}
