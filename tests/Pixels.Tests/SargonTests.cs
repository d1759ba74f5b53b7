/*
 * Checks the engine on its own. One test loads a folder of assets in the background, where one
 * texture loads with its definition file and four broken files fail, and then checks how the
 * working directory is corrected. The other checks which trigger methods a state runs on each
 * frame. Texture loading needs an X display.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Sargon;
using Sargon.Loaders;
using Xunit;

namespace Pixels.Tests
{
    /// <summary>
    /// The engine through its own loaders and session manager. Loading textures needs an X
    /// display (xvfb-run on a machine without one).
    /// </summary>
    public class SargonTests
    {
        /// <summary>
        /// A 4x2 red PNG.
        /// </summary>
        const string PNG = "iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAIAAADwyuo0AAAAEElEQVQI12P8z4AATEhsBgAZNQED0EYliAAAAABJRU5ErkJggg==";

        [Fact]
        public void LoadManagerLoadsTexturesWithTheirDefAndReportsTheBrokenOne()
        {
            // A fresh temporary folder for each run, deleted at the end of the test.
            string dir = Path.Combine(Path.GetTempPath(), "sargon_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "sgt_tile.png"), Convert.FromBase64String(PNG));
            // On the 4x2 image, a 2 by 1 grid gives sprites 2 wide and 2 high. The area is left 1,
            // top 0, width 3, height 1.
            File.WriteAllLines(Path.Combine(dir, "sgt_tile.def"), new[] { "GRID 2 x 1", "AREA top 1,0,3,1", "META margin 3" });
            File.WriteAllText(Path.Combine(dir, "sgt_broken.png"), "not an image");
            File.WriteAllText(Path.Combine(dir, "sgt_broken.wav"), "not a sound");
            File.WriteAllText(Path.Combine(dir, "sgt_broken.ttf"), "not a font");
            File.WriteAllText(Path.Combine(dir, "sgt_broken.sfx"), "not a shader");

            int loaded = 0, failed = 0, processed = 0;
            var done = new ManualResetEventSlim();
            var manager = new LoadManager();
            manager.scanDirectory(dir);
            // The handlers are attached after scanning but before execute, which starts the
            // loading.
            manager.ItemLoaded += l => Interlocked.Increment(ref loaded);
            manager.ItemFailed += l => Interlocked.Increment(ref failed);
            manager.allTasksProcessed += () => { Interlocked.Increment(ref processed); done.Set(); };
            manager.execute();

            // Waits at most 20 seconds for the single completion event, then checks that exactly
            // one item loaded and four failed.
            Assert.True(done.Wait(TimeSpan.FromSeconds(20)));
            Assert.Equal(1, loaded);
            Assert.Equal(4, failed);
            Assert.Equal(1, processed);

            Texture t = Texture.by_id("sgt_tile");
            Assert.NotNull(t);
            Assert.Equal(4, t.width);
            Assert.Equal(2, t.height);
            Assert.Equal("3", t.get_metadata("margin"));
            var area = t.named_area("top");
            Assert.Equal(new[] { 1, 0, 3, 1 }, new[] { area.Left, area.Top, area.Width, area.Height });
            Assert.Equal(2, t.grid_sprite_dim.x);
            Assert.Equal(2, t.grid_sprite_dim.y);

            // A folder with nothing to load still completes.
            string empty = Path.Combine(dir, "empty");
            Directory.CreateDirectory(empty);
            var emptyDone = new ManualResetEventSlim();
            var emptyManager = new LoadManager();
            emptyManager.scanDirectory(empty);
            // The completion event still fires when the scan finds no files.
            emptyManager.allTasksProcessed += emptyDone.Set;
            emptyManager.execute();
            Assert.True(emptyDone.Wait(TimeSpan.FromSeconds(20)));

            // Started from a 64-bit build folder, the root is the folder above it.
            string cwd = Directory.GetCurrentDirectory();
            string build = Path.Combine(dir, "bin", "x64", "Debug");
            Directory.CreateDirectory(build);
            // Changes the process's working directory, which is restored in finally so that other
            // tests are not affected.
            Directory.SetCurrentDirectory(build);
            try
            {
                // Three levels up from bin/x64/Debug is the temporary folder.
                Assets.correct_path();
                Assert.Equal(dir, Directory.GetCurrentDirectory());
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// A state that logs the name of each trigger it is run on.
        /// </summary>
        class Probe : State
        {
            public readonly List<string> log = new List<string>();

            public Probe()
            {
                register_method(Trigger.Init, () => log.Add("Init"));
                register_method(Trigger.INPUT, () => log.Add("INPUT"));
                register_method(Trigger.TICK, () => log.Add("TICK"));
                register_method(Trigger.RENDER, () => log.Add("RENDER"));
            }
        }

        [Fact]
        public void StateMethodsRunOnTheirTriggersUntilTheStateDies()
        {
            var probe = new Probe();
            Assert.Empty(probe.log);

            // The first frame runs Init once, then INPUT, TICK and RENDER in that order. Later
            // frames skip Init, and after die no method runs.
            SessionManager.frame(SessionManager.tick_step);
            Assert.Equal(new[] { "Init", "INPUT", "TICK", "RENDER" }, probe.log);

            probe.log.Clear();
            SessionManager.frame(SessionManager.tick_step);
            Assert.Equal(new[] { "INPUT", "TICK", "RENDER" }, probe.log);

            probe.die();
            probe.log.Clear();
            SessionManager.frame(SessionManager.tick_step);
            Assert.Empty(probe.log);
        }
    }
}
