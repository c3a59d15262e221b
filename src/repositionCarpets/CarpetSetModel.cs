/*
 * Maps carpet sizes to description strings, filled by InitializeCarpetSetModelCommand.
 * GetCarpetBySize returns null for a size with no entry.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.repositionCarpets
{
	public class CarpetSetModel
	{
		public Dictionary<int, string> CarpetDescriptions;

		public string GetCarpetBySize(int size)
		{
			return CarpetDescriptions.ContainsKey(size) ? CarpetDescriptions[size] : null;
		}
	}
}
