/*
 * Holds one wall's ID and whether it links to a wall on its left and one below. The update
 * commands rewrite these flags. A wall's links to the right and upward are stored on those
 * neighbors instead.
 */
namespace jalnemex.strategy.entity.wall
{
    public class WallViewMutableModel
    {

        public WallViewMutableModel(int id, bool hasNeighborLeft, bool hasNeighborDown)
        {
            ID = id;
            HasNeighborLeft = hasNeighborLeft;
            HasNeighborDown = hasNeighborDown;
        }

        public int ID { get; private set; }
        public bool HasNeighborLeft { get; set; }
        public bool HasNeighborDown { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", ID, HasNeighborLeft, HasNeighborDown);
        }
    }
}
