/*
 * Config row: an inclusive range of attacking unit counts, plus a spread percentage.
 */
using jalnemex.core;

namespace jalnemex.strategy.entity.tumbstone
{
    public class TumbstoneData : IHaveID
    {
        public int   UnitsAttackedMin;
        public int   UnitsAttackedMax;
        
        public float MaxSpreadPercentage;

        public int ID { get; set; }
    }
}
