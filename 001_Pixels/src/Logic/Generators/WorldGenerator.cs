using Pixels.Logic;

namespace Pixels.Logic.Generators
{
    class WorldGenerator
    {
        /// <summary>
        /// The seed is not used yet. Every tile is rocks and only tile 10, 10 starts visible, so
        /// the map must be at least 11 by 11.
        /// </summary>
        public Map generateRandomMap(int seed, int w, int h)
        {
            var m = new Map();
            m.create(w, h);

            foreach (var t in m)
            {

                t.changeType(TerrainType.rocks);
            }

            m[10, 10].visibility = Visibility.visible;

            return m;
        }
    }
}
