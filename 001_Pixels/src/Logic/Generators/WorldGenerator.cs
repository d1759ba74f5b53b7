using Pixels.Logic;

namespace Pixels.Logic.Generators
{
    class WorldGenerator
    {
        /// <summary>
        /// Each tile's terrain is picked evenly from the seed; only tile 10, 10 starts visible, so
        /// the map must be at least 11 by 11.
        /// </summary>
        public Map generateRandomMap(int seed, int w, int h)
        {
            var m = new Map();
            m.create(w, h);
            var rnd = new System.Random(seed);

            foreach (var t in m)
            {

                t.changeType((TerrainType)rnd.Next((int)TerrainType.none + 1, (int)TerrainType.ubound));
            }

            m[10, 10].visibility = Visibility.visible;

            return m;
        }
    }
}
