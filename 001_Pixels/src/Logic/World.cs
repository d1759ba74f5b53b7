using System;
using Pixels.Logic.Generators;
using Pixels.Logic.Rules;

namespace Pixels.Logic
{
    /// <summary>
    /// The state of the one game: its map, its colony, the day and the rules that end it.
    /// </summary>
    public static class World
    {
        public static Colony Colony;
        public static Map Map;
        public static ILogicFlow Logic;

        public static int DAY_INDEX;
        public static Technologies CurrentResearch;
        public static bool RadarBuilt;

        /// <summary>
        /// Raised when a new day starts, after the night's effects.
        /// </summary>
        public static event Action TurnStart;

        /// <summary>
        /// Sets up a new game: the constants, the map, the crashed command module and its eight
        /// survivors.
        /// </summary>
        public static void setup()
        {
            GlobalConsts.initializeAll();

            Map = new WorldGenerator().generateRandomMap(Environment.TickCount, 32, 32);

            Colony = new Colony();
            for (Resource res = Resource.Apples; res < Resource.Max; res++)
                Colony.accumulatedResources.changeResource(res, GlobalConsts.startingResources[res]);

            // Tile 10, 10 is the one the generator makes visible.
            Colony.spawnStructure(StructureType.commandModule, 10, 10);

            for (int i = 0; i < 4; i++) Colony.spawnColonist(Colonist.Occupation.colonist);
            for (int i = 0; i < 2; i++) Colony.spawnColonist(Colonist.Occupation.technician);
            for (int i = 0; i < 2; i++) Colony.spawnColonist(Colonist.Occupation.soldier);

            DAY_INDEX = 1;
            CurrentResearch = Technologies.none;
            RadarBuilt = false;

            Logic = new BasicLogicFlow();
            Logic.addRule(new ConstructionRule());
            Logic.addRule(new ScoutingRule());
            Logic.addRule(new Research());
            Logic.addRule(new FoodAndStarvation());
            Logic.addRule(new Power());
            Logic.addRule(new NightCombatRule());
            Logic.addRule(new DailyMessageRules());
        }

        /// <summary>
        /// Drops what the night destroyed and produces the new day's power. The starting power is
        /// the first day's.
        /// </summary>
        public static void startDay()
        {
            DAY_INDEX++;
            Colony.cleanup();

            foreach (var s in Colony.allStructures)
            {
                if (s.MyType == StructureType.commandModule || s.MyType == StructureType.nuclearReactor)
                    Colony.accumulatedResources.changeResource(Resource.Power, GlobalConsts.NUCLEAR_REACTOR_POWER_OUTPUT);

                if (s.MyType == StructureType.solarCollector)
                    Colony.accumulatedResources.changeResource(Resource.Power, 2);
            }

            if (TurnStart != null) TurnStart();
        }

        public static Interface.Tooltip generateTooltipForTile(Tile tile)
        {
            if (tile.HasStructure)
            {
                var consts = GlobalConsts.getStructureConsts(tile.StructureOnTile.MyType);
                return new Interface.Tooltip(consts.className, consts.description);
            }

            return new Interface.Tooltip(GlobalConsts.getTerrainConsts(tile.Type).name, "");
        }
    }
}
