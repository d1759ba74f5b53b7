using Pixels.Logic;
using Pixels.Rendering;

namespace Pixels
{
    /// <summary>
    /// Loads the assets, then sets up the world and the game's states.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            var loader = new Loader();
            loader.Complete += start;
            Sargon.Game.run();
        }

        static void start()
        {
            World.setup();
            new Interface.Interface();

            var worldRenderer = new WorldRenderer();
            // Centred on the colony's tile, where the map starts visible.
            worldRenderer.camera.coords = worldRenderer.camera.target = new Ur.crds2(10.5f, 10.5f);

            new PeopleDragger(worldRenderer);
            new GameLoop();
            new ScreenDebug();
        }
    }
}
