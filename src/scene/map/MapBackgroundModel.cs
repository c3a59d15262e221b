/*
 * Maps integer keys to image path strings; ImagePaths starts null.
 */
using System;
using System.Collections.Generic;

namespace jalnemex.strategy.scene.map
{
	public class MapBackgroundModel
	{
		public Dictionary<Int32, String> ImagePaths;
	}
}
