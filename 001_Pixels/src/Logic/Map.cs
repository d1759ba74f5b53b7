using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ur;

namespace Pixels.Logic
{
    /// <summary>
    /// A grid of tiles; indexing outside it gives null.
    /// </summary>
    public class Map : IEnumerable<Tile>
    {
        Tile[,] tiles;

        public int Width { get { return tiles.GetLength(0); } }
        public int Height { get { return tiles.GetLength(1); } }

        public void create(int w, int h)
        {
            tiles = new Tile[w, h];
            for (int x = 0; x < w; x++)
                for (int y = 0; y < h; y++)
                    tiles[x, y] = new Tile(this, x, y);
        }

        public Tile this[int x, int y]
        {
            get
            {
                if (x < 0 || y < 0 || x >= Width || y >= Height) return null;
                return tiles[x, y];
            }
        }

        /// <summary>
        /// Reveals the tile and rolls what was found there.
        /// </summary>
        public ScoutingReward scoutTile(Tile tile)
        {
            tile.visibility = Visibility.visible;
            return ScoutingReward.createRandomReward();
        }

        /// <summary>
        /// The discovery handles of the tiles not yet visible, where soldiers can be sent.
        /// </summary>
        public IEnumerable<IAssignationTarget> allExternalHandles
        {
            get { return this.Where(t => t.visibility != Visibility.visible).Select(t => (IAssignationTarget)t.discoveryHandle); }
        }

        public IEnumerator<Tile> GetEnumerator()
        {
            return tiles.Cast<Tile>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Tile
    {
        readonly Map map;
        public readonly int x, y;
        Visibility _visibility = Visibility.dark;

        public TerrainType Type { get; private set; }
        public Structure StructureOnTile;
        public readonly TileDiscoveryHandle discoveryHandle;

        public Tile(Map map, int x, int y)
        {
            this.map = map;
            this.x = x;
            this.y = y;
            discoveryHandle = new TileDiscoveryHandle(this);
        }

        public void changeType(TerrainType type)
        {
            Type = type;
        }

        /// <summary>
        /// A tile that becomes visible makes its dark neighbours discoverable.
        /// </summary>
        public Visibility visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                if (value == Visibility.visible)
                    foreach (var t in getAdjacentTiles())
                        if (t.visibility == Visibility.dark) t.visibility = Visibility.discoverable;
            }
        }

        public bool HasStructure { get { return StructureOnTile != null; } }

        public crds3 worldCenter { get { return new crds3(x + 0.5f, y + 0.5f, 0); } }

        /// <summary>
        /// The north, east, south and west neighbours that lie inside the map.
        /// </summary>
        public Tile[] getAdjacentTiles()
        {
            return new[] { map[x, y - 1], map[x + 1, y], map[x, y + 1], map[x - 1, y] }.Where(t => t != null).ToArray();
        }
    }

    /// <summary>
    /// Soldiers assigned here scout the tile at the end of the day.
    /// </summary>
    public class TileDiscoveryHandle : IAssignationTarget
    {
        readonly Tile tile;
        public readonly List<Colonist> colonists = new List<Colonist>();

        public TileDiscoveryHandle(Tile tile)
        {
            this.tile = tile;
        }

        public void loseColonist(Colonist c) { colonists.Remove(c); }
        public void gainColonist(Colonist c) { colonists.Add(c); }
        public int numColonists() { return colonists.Count; }
        public IEnumerable<Colonist> ListColonists() { return colonists; }
        public Tile getTile() { return tile; }
    }
}
