/*
 * Runs the game's systems without a window, driving them the way a player would. Each test builds
 * a fresh world with newGame, then moves the mouse and presses keys through frame and click, or
 * calls the turn logic directly, and checks the stored resources, colonists, structures and
 * windows. The states a test starts are recorded in one static list, and the next newGame kills
 * them so that their triggers stop running. The game's state is static, so the tests depend on
 * running one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Pixels.Interface;
using Pixels.Logic;
using Pixels.Logic.GameplayEvents;
using Pixels.Logic.Structures;
using Pixels.Rendering;
using Sargon;
using Ur;
using Xunit;

// The game lives in static state (World, Interface.Instance, SessionManager): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pixels.Tests
{
    /// <summary>
    /// The game's jobs, through the World setup, the Interface state and the end of the day as the
    /// end turn button calls it. Frames run without a window: nothing is drawn.
    /// </summary>
    public class GameTests
    {
        /// <summary>
        /// Every state started through start since the last newGame, kept so that newGame can kill
        /// them.
        /// </summary>
        static readonly List<State> states = new List<State>();

        /// <summary>
        /// Records the state for the next newGame and returns it, so a call can wrap a constructor
        /// in one expression.
        /// </summary>
        static T start<T>(T state) where T : State
        {
            states.Add(state);
            return state;
        }

        /// <summary>
        /// A new game as the program starts it; the states of the test before stop.
        /// </summary>
        static Interface.Interface newGame()
        {
            // Kills the previous test's states before the world is rebuilt, so an old renderer or
            // dragger does not act on the new game's input.
            foreach (var s in states) s.die();
            states.Clear();
            World.setup();
            return start(new Interface.Interface());
        }

        /// <summary>
        /// Both the camera's position and its target are set, so it starts centred on tile (10, 10)
        /// instead of moving there over later frames.
        /// </summary>
        static WorldRenderer newWorldRenderer()
        {
            var wr = start(new WorldRenderer());
            wr.camera.coords = wr.camera.target = new crds2(10.5f, 10.5f);
            return wr;
        }

        /// <summary>
        /// One frame with the mouse at p; down goes down before it, up goes up.
        /// </summary>
        static void frame(crds2 p, Keys? down = null, Keys? up = null)
        {
            // The mouse position is set before the frame, so the states that handle input during
            // this frame see it.
            Mouse.coords = p;
            if (down != null) Input.state.key_down(down.Value);
            if (up != null) Input.state.key_up(up.Value);
            // Runs one engine frame of exactly one tick. next_frame then moves the input state on,
            // so a key pressed in this frame is no longer reported as newly pressed in the next
            // one.
            SessionManager.frame(SessionManager.tick_step);
            Input.state.next_frame();
        }

        /// <summary>
        /// A click takes two frames: Q goes down in the first and up in the second, both with the
        /// mouse at p.
        /// </summary>
        static void click(crds2 p)
        {
            frame(p, Keys.Q);
            frame(p, up: Keys.Q);
        }

        /// <summary>
        /// The screen point the tests click to dismiss the message that is open.
        /// </summary>
        static readonly crds2 messageClose = new crds2(770, 30);
        // The build window's first button, in the window at (50, 50).
        static readonly crds2 firstBuildButton = new crds2(50 + 30 + 64, 50 + 50 + 64);

        /// <summary>
        /// Projects the tile's world centre to the screen and keeps only x and y, giving a mouse
        /// position that lies over that tile.
        /// </summary>
        static crds2 onTile(WorldRenderer wr, int x, int y)
        {
            var p = wr.camera.project(World.Map[x, y].worldCenter);
            return new crds2(p.x, p.y);
        }

        static int stored(Resource res)
        {
            return World.Colony.accumulatedResources[res];
        }

        /// <summary>
        /// Sorted by uniqueID so that index 0 and Last() pick the same colonists on every run.
        /// </summary>
        static Colonist[] people(Colonist.Occupation occupation)
        {
            return World.Colony.allColonists.Where(c => c.MyOccupation == occupation).OrderBy(c => c.uniqueID).ToArray();
        }

        static Structure spawn(StructureType type, int x, int y)
        {
            return World.Colony.spawnStructure(type, x, y);
        }

        [Fact]
        public void EndingTheDayFeedsTheColonyTurnsPowerIntoDefenseAndShowsTheLog()
        {
            // Sends the first soldier to tile (11, 10) so that it is not left on guard at the
            // command module.
            var ui = newGame();
            people(Colonist.Occupation.soldier)[0].assignToTile(World.Map[11, 10]);

            World.Logic.commenceTurnEnd();

            // One end of turn moves the game from its first day to the second.
            Assert.Equal(2, World.DAY_INDEX);
            // The starting 36 apples, less the 8 eaten.
            Assert.Equal(36 - 8, stored(Resource.Apples));
            // Half the 10 power, and the soldier left on guard; then the command module's 10.
            Assert.Equal(5 + 3, World.Colony.totalDefense);
            Assert.Equal(10, stored(Resource.Power));
            Assert.True(ui.turnLogWindow.Visible);
            // A defense of 6 or more always holds the night.
            Assert.Contains(World.Logic.currentEvents, e => e is NothingHappenedEvent);
            Assert.DoesNotContain(World.Logic.currentEvents, e => e is AliensBrokeThrough);
            // The night's events, each of which gets one label in the turn log window.
            Assert.Equal(3, World.Logic.currentEvents.Length);
            Assert.Equal(3, ui.turnLogWindow.children.OfType<Label>().Count());
        }

        [Fact]
        public void BuildingOnAVisibleTilePaysItsCostOrNothing()
        {
            var ui = newGame();
            var wr = newWorldRenderer();
            // The tile is made visible and rocky so that the build window offers the forge there.
            World.Map[11, 10].visibility = Visibility.visible;
            World.Map[11, 10].changeType(TerrainType.rocks);

            // The first click dismisses the message. The click on tile (10, 10), where the command
            // module stands, must not open the build window.
            click(messageClose);
            click(onTile(wr, 10, 10));
            Assert.False(ui.buildWindow.Visible);
            click(onTile(wr, 11, 10));
            Assert.True(ui.buildWindow.Visible);
            Assert.Equal("Rocks", Interface.Interface.tooltip.largeText);

            // Leaves 2 cogs, one fewer than the forge's cost of 3, so the click builds nothing and
            // the window stays open.
            World.Colony.accumulatedResources.changeResource(Resource.Cogs, -8);
            click(firstBuildButton);
            Assert.False(World.Map[11, 10].HasStructure);
            Assert.True(ui.buildWindow.Visible);

            // Restores the 10 cogs. The forge's site then costs 3 cogs and 3 power out of 10 of
            // each, and building closes the window.
            World.Colony.accumulatedResources.changeResource(Resource.Cogs, 8);
            click(firstBuildButton);
            var site = Assert.IsType<ConstructionSite>(World.Map[11, 10].StructureOnTile);
            Assert.Equal(StructureType.technoForge, site.eventualType);
            Assert.Equal(10 - 3, stored(Resource.Cogs));
            Assert.Equal(10 - 3, stored(Resource.Power));
            Assert.False(ui.buildWindow.Visible);
        }

        [Fact]
        public void QOnAFertileTileOffersTheFarmAloneAndItsSiteTurnsTheTileToRocks()
        {
            var ui = newGame();
            var wr = newWorldRenderer();
            // The generator spreads every terrain over the map.
            Assert.Equal(4, World.Map.Select(t => t.Type).Distinct().Count());
            var tile = World.Map[11, 10];
            tile.visibility = Visibility.visible;
            // A fertile tile is what restricts the build window to the farm.
            tile.changeType(TerrainType.fertile);

            click(messageClose);
            click(onTile(wr, 11, 10));
            Assert.True(ui.buildWindow.Visible);
            // The close button and the farm.
            Assert.Equal(2, ui.buildWindow.children.OfType<Button>().Count());

            click(firstBuildButton);
            var site = Assert.IsType<ConstructionSite>(tile.StructureOnTile);
            Assert.Equal(StructureType.hydroponicFarm, site.eventualType);
            // Placing the site turns the fertile tile into rocks, and the farm's cost is 2 of the
            // 10 cogs.
            Assert.Equal(TerrainType.rocks, tile.Type);
            Assert.Equal(10 - 2, stored(Resource.Cogs));
        }

        [Fact]
        public void UnfreezingPaysItsCostOrNothingAndTheNewColonistHasAnIconAtOnce()
        {
            var ui = newGame();
            var dragger = start(new PeopleDragger(newWorldRenderer()));
            // The button's screen centre is taken once and reused for both clicks.
            var unfreeze = ui.UnfreezeButton.ScreenRect.center();

            click(unfreeze);
            // The eight starting colonists plus the unfrozen one. The unfreeze costs 5 of the 10
            // power and 3 of the 36 apples.
            Assert.Equal(9, World.Colony.allColonists.Count);
            Assert.Equal(10 - 5, stored(Resource.Power));
            Assert.Equal(36 - 3, stored(Resource.Apples));

            // The fifth idle slot at the bottom left: after the four first colonists.
            frame(new crds2(8 + 4 * 20, Screen.h - 20));
            // The icon for the new colonist must already be hovered on the first frame after the
            // unfreeze.
            Assert.Same(people(Colonist.Occupation.colonist).Last(), dragger.hilitIcon.colonist);

            // Leaves 4 power, one fewer than the cost of 5, so the second click unfreezes no one
            // and takes nothing.
            World.Colony.accumulatedResources.changeResource(Resource.Power, -1);
            click(unfreeze);
            Assert.Equal(9, World.Colony.allColonists.Count);
            Assert.Equal(4, stored(Resource.Power));
        }

        [Fact]
        public void TechniciansBuildAnAntennaOverItsDaysAndTheDistressButtonShows()
        {
            var ui = newGame();
            // A construction site is placed directly and given the antenna as its goal, which
            // skips the build window.
            var site = (ConstructionSite)spawn(StructureType.constructionSite, 11, 10);
            site.eventualType = StructureType.antenna;
            World.Colony.spawnColonist(Colonist.Occupation.technician);
            World.Colony.accumulatedResources.changeResource(Resource.Apples, 100);
            var tile = World.Map[11, 10];

            // An ordinary colonist cannot be sent to the site, but every technician, including the
            // one just spawned, can.
            Assert.False(people(Colonist.Occupation.colonist)[0].canAssignTo(tile));
            var builders = people(Colonist.Occupation.technician);
            foreach (var c in builders) c.assignToTile(tile);
            Assert.All(builders, c => Assert.Same(site, c.AssignedToTarget));

            // 20 days of work for three technicians.
            for (int day = 1; day < 7; day++) World.Logic.commenceTurnEnd();
            // Three technicians do 3 units of work a day, so six ends of turn give 18 of the 20
            // units needed. The seventh brings it to 21, which turns the site into the antenna and
            // frees the builders.
            Assert.Same(site, tile.StructureOnTile);
            Assert.False(World.RadarBuilt);

            World.Logic.commenceTurnEnd();
            Assert.Equal(StructureType.antenna, tile.StructureOnTile.MyType);
            Assert.All(builders, c => Assert.True(c.Idle));
            Assert.True(World.RadarBuilt);

            // One frame lets the interface notice the radar and show the distress button.
            frame(messageClose);
            Assert.True(ui.DistressButton.visible);

            // One component short of the radio's cost: no call and nothing paid.
            World.Colony.accumulatedResources.changeResource(Resource.Cogs, GlobalConsts.radioCost[Resource.Cogs] - 1 - stored(Resource.Cogs));
            int power = stored(Resource.Power);
            // The highlighted element before the click. If it is the same after the click, no new
            // message was opened.
            var openMessage = Interface.Interface.Instance.hilitElement;
            click(ui.DistressButton.ScreenRect.center());
            frame(messageClose);
            Assert.Same(openMessage, Interface.Interface.Instance.hilitElement);
            Assert.Equal(power, stored(Resource.Power));

            World.Colony.accumulatedResources.changeResource(Resource.Cogs, 1);
            click(ui.DistressButton.ScreenRect.center());
            // With the exact cost in stock, the call uses up every cog along with the radio's
            // power cost.
            Assert.Equal(0, stored(Resource.Cogs));
            Assert.Equal(power - GlobalConsts.radioCost[Resource.Power], stored(Resource.Power));
            frame(messageClose);
            // The message's label is found through the highlighted element's parent, and its text
            // is read from the private field myString.
            var message = Interface.Interface.Instance.hilitElement.parent.children.OfType<Label>().Single();
            var text = (string)typeof(Label).GetField("myString", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(message);
            Assert.StartsWith("We have activated a distress beacon!", text);
        }

        [Fact]
        public void ColonistsDraggedToALaboratoryOrBunkerAreTrained()
        {
            newGame();
            var wr = newWorldRenderer();
            var dragger = start(new PeopleDragger(wr));
            spawn(StructureType.laboratory, 11, 10);
            spawn(StructureType.bunker, 10, 11);
            // The first slot of the row of idle colonist icons at the bottom left of the screen.
            var firstIdle = new crds2(8, Screen.h - 20);

            click(messageClose);
            var trained = new List<Colonist>();
            foreach (var to in new[] { onTile(wr, 11, 10), onTile(wr, 10, 11) })
            {
                // Each drag takes three frames. Q goes down over the idle slot to grab the icon,
                // the mouse then moves to the tile, and Q comes up there to drop it.
                frame(firstIdle, Keys.Q);
                trained.Add(dragger.grabbedIcon.colonist);
                frame(to);
                frame(to, up: Keys.Q);
            }
            Assert.IsType<Laboratory>(trained[0].AssignedToTarget);
            Assert.IsType<Bunker>(trained[1].AssignedToTarget);

            // Training happens at the end of the turn: the laboratory makes a technician, the
            // bunker a soldier, and both end idle.
            World.Logic.commenceTurnEnd();

            Assert.Equal(Colonist.Occupation.technician, trained[0].MyOccupation);
            Assert.Equal(Colonist.Occupation.soldier, trained[1].MyOccupation);
            Assert.True(trained[0].Idle && trained[1].Idle);
        }

        [Fact]
        public void FarmsForgesAndLaboratoriesProduceAndFinishTheChosenResearch()
        {
            var ui = newGame();
            var farm = spawn(StructureType.hydroponicFarm, 11, 10);
            var forge = spawn(StructureType.technoForge, 10, 11);
            var lab = spawn(StructureType.laboratory, 9, 10);
            // Jobs are set on AssignedToTarget directly instead of being dragged: two colonists
            // farm, the technicians work the forge, and three new technicians work the laboratory.
            foreach (var c in people(Colonist.Occupation.colonist).Take(2)) c.AssignedToTarget = farm;
            foreach (var c in people(Colonist.Occupation.technician)) c.AssignedToTarget = forge;
            for (int i = 0; i < 3; i++) World.Colony.spawnColonist(Colonist.Occupation.technician).AssignedToTarget = lab;

            click(messageClose);
            // Clicks the button at the bottom right that opens the technology window.
            click(new crds2(Screen.w - 182 + 85, Screen.h - 116 + 20));
            Assert.True(ui.technologyWindow.Visible);
            // The first technology's row, in the window at (20, 20).
            click(new crds2(20 + 400, 20 + 60 + 20));
            Assert.Equal(Technologies.electrified_fence, World.CurrentResearch);

            World.Logic.commenceTurnEnd();
            // The two farmers' yield, less 11 apples eaten by the eight starting colonists and the
            // three added technicians.
            Assert.Equal(36 + 2 * GlobalConsts.RESOURCES_PER_FARMER - 11, stored(Resource.Apples));
            Assert.Equal(10 + 2, stored(Resource.Cogs));
            // After one day the three technicians have done 3 of the 5 points, so the research is
            // not finished yet.
            Assert.False(Utilities.Researched(Technologies.electrified_fence));

            // Its cost is 5: three technicians finish it on the second day.
            World.Logic.commenceTurnEnd();
            Assert.True(Utilities.Researched(Technologies.electrified_fence));
            Assert.Equal(Technologies.none, World.CurrentResearch);
            Assert.Contains(World.Logic.currentEvents, e => e is TechResearchedEvent);
        }

        [Fact]
        public void ASoldierScoutsADiscoverableTileAndRevealsItsNeighbours()
        {
            newGame();
            var tile = World.Map[11, 10];
            var scout = people(Colonist.Occupation.soldier)[0];
            // The tile next to the command module starts discoverable. Only a soldier may be sent
            // to it, and even a soldier cannot go to (12, 10) beyond it.
            Assert.Equal(Visibility.discoverable, tile.visibility);
            Assert.False(people(Colonist.Occupation.technician)[0].canAssignTo(tile));
            Assert.False(scout.canAssignTo(World.Map[12, 10]));

            scout.assignToTile(tile);
            World.Logic.commenceTurnEnd();

            // Scouting makes the tile visible and its neighbours discoverable, while (13, 10), two
            // tiles away, stays dark.
            Assert.Equal(Visibility.visible, tile.visibility);
            Assert.All(new[] { World.Map[12, 10], World.Map[11, 9], World.Map[11, 11] }, t => Assert.Equal(Visibility.discoverable, t.visibility));
            Assert.Equal(Visibility.dark, World.Map[13, 10].visibility);
            Assert.True(scout.Idle);
            Assert.Contains(World.Logic.currentEvents, e => e is RegularScoutEvent);
        }

        [Fact]
        public void StarvationKillsColonistsDayByDayUntilDefeat()
        {
            newGame();
            // Takes all 36 starting apples, so nobody is fed at the end of the turn.
            World.Colony.accumulatedResources.changeResource(Resource.Apples, -36);

            World.Logic.commenceTurnEnd();
            // Eight unfed: floor(8 * 0.5 + 1) starve.
            Assert.Equal(8 - 5, World.Colony.allColonists.Count);
            Assert.Equal(0, stored(Resource.Apples));

            // Console output is redirected to catch the defeat message and is restored in finally,
            // even if an end of turn throws.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // At most ten more days, stopping as soon as nobody is left.
                for (int day = 0; day < 10 && World.Colony.allColonists.Count > 0; day++)
                    World.Logic.commenceTurnEnd();
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Empty(World.Colony.allColonists);
            Assert.Contains("All your colonists have died.", output.ToString());
        }

        [Fact]
        public void ABreachDestroysExactlyTheStructureItNames()
        {
            newGame();
            spawn(StructureType.laboratory, 11, 10);
            spawn(StructureType.bunker, 10, 11);
            spawn(StructureType.hydroponicFarm, 9, 10);

            AliensBrokeThrough breach;
            // Constructs breaches until one's description contains the text that names an overrun
            // structure.
            do breach = new AliensBrokeThrough();
            while (!breach.getLongDescription().Contains("overrran"));
            string said = breach.getLongDescription();
            // Until execute runs, nothing is destroyed.
            Assert.DoesNotContain(World.Colony.allStructures, s => s.destroyed);

            breach.execute();
            // Exactly one structure is destroyed, and it is the one whose name ends the
            // description.
            var overrun = Assert.Single(World.Colony.allStructures, s => s.destroyed);
            Assert.EndsWith(overrun.getName(), said);
        }

        [Fact]
        public void AReactorBlastDestroysItAndDamagesItsNeighbours()
        {
            newGame();
            // The command module stands on (10, 10), next to the reactor at (11, 10). The
            // laboratory at (13, 10) is two tiles away.
            var commandModule = World.Map[10, 10].StructureOnTile;
            var reactor = (NuclearReactor)spawn(StructureType.nuclearReactor, 11, 10);
            var farAway = spawn(StructureType.laboratory, 13, 10);

            new NuclearReactorExploded(reactor).execute();
            Assert.True(reactor.destroyed);
            Assert.False(commandModule.destroyed);
            Assert.False(farAway.destroyed);

            // The blast damaged the command module without destroying it, so one more hit destroys
            // it.
            commandModule.damage();
            Assert.True(commandModule.destroyed);
            // Starting the day removes the destroyed structures, so only the distant laboratory
            // remains and the reactor's tile is empty.
            World.startDay();
            Assert.Equal(new[] { farAway }, World.Colony.allStructures);
            Assert.False(World.Map[11, 10].HasStructure);
        }

        [Fact]
        public void TilingCoversTheRectFromItsUpperLeftCorner()
        {
            // Gives Render a canvas, since no window has been opened.
            Render.canvas = new Canvas(0);
            var tiles = Render.tile(Texture.generate("tile_test", 32, 32), new crds2(100, 50), new crds2(150, 80));

            // The 50-wide, 30-high rect takes two 32-pixel tiles, at x 100 and 132, in a single
            // row at y 50.
            Assert.Equal(2, tiles.Length);
            Assert.Equal(new[] { 100f, 50f, 132f, 50f }, new[] { tiles[0].coords.x, tiles[0].coords.y, tiles[1].coords.x, tiles[1].coords.y });
        }

        [Fact]
        public void TheCameraPicksTheTileUnderTheMouseAndNoneOffTheMap()
        {
            newGame();
            var camera = new Camera { zoom = 0.5f, coords = new crds2(10.5f, 10.5f) };
            foreach (var tile in new[] { World.Map[10, 10], World.Map[0, 31], World.Map[31, 0] })
            {
                // A round trip through project and unproject must land in the same tile, both at
                // the centre and at the far corners (0, 31) and (31, 0).
                var w = camera.unproject(camera.project(tile.worldCenter));
                Assert.Same(tile, World.Map[Maths.myfloor(w.x), Maths.myfloor(w.y)]);
            }
            // Half a tile left of the map.
            var off = camera.unproject(camera.project(new crds3(-0.5f, 5.5f, 0)));
            // x of -0.5 floors to -1, and the map returns null for an index off the map.
            Assert.Null(World.Map[Maths.myfloor(off.x), Maths.myfloor(off.y)]);
        }
    }
}
