/*
 * Maps fence sizes to asset strings; GetFenceBySize returns null for a size with no entry.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.entity.fence {
	public class EntityFenceSetModel {
		public Dictionary<int, string> FenceDescriptions;

		public string GetFenceBySize(int size) {
			return FenceDescriptions.ContainsKey(size) ? FenceDescriptions[size] : null;
		}
	}
}
