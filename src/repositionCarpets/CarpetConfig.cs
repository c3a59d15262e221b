/*
 * Carpet entry with an int ID, a path string and an int size.
 */
using jalnemex.core;

namespace jalnemex.strategy.repositionCarpets
{
    public class CarpetConfig : IHaveID
	{
		public int ID { get; set; }

        public string Path;

		public int Size;
	}
}
