/*
 * Holds a tile's integer ID and the prefab string given at construction.
 */
namespace jalnemex.strategy.scene.map
{
    public class TileImmutableViewModel
    {
        public int ID;
        public string Prefab;

        public TileImmutableViewModel(int id, string prefab)
        {
            this.ID = id;
            this.Prefab = prefab;
        }
    }
}
