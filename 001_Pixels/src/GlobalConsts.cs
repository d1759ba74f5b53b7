/*
 * Holds the game's fixed terrain, structure, technology and resource tables, plus the starting,
 * unfreeze and radio cost pools, all built by initializeAll. The getters only index an array by
 * the enum's int value, so every table is null until initializeAll has run. Inside initializeAll
 * each array is created and filled before the lines that adjust its entries, because those lines
 * reach the entries through the same getters. GetSoldierFirepower reads research state on each
 * call instead of storing it.
 */
using Sargon;
using Pixels.Logic;

namespace Pixels
{
    /// <summary>
    /// Static tables indexed by casting an enum to int, one slot for each value below the enum's
    /// bound.
    /// </summary>
    public static class GlobalConsts
    {
        /// <summary>
        /// Plain tuning numbers; of these four, only NUCLEAR_REACTOR_POWER_OUTPUT is read in this
        /// class, as the opening power stock.
        /// </summary>
        public const int SPACE_PER_HABITAT_MODULE = 6;
        public const int RESOURCES_PER_FARMER = 2;
        public const int COLONIST_DEATH_CHANCE_ADJACENT_TO_BLAST = 50;
        public const int NUCLEAR_REACTOR_POWER_OUTPUT = 10;

        /// <summary>
        /// initializeAll sizes each table to its enum's ubound (Max for resources), and the table
        /// is indexed by (int)enumValue.
        /// </summary>
        static TerrainConsts[] terrainConsts;
        static StructureConsts[] structureConsts;
        static Technology[] technologies;
        static ResourceConsts[] resources;


        /// <summary>
        /// Interface captures unfreezeCost and radioCost for its hasEnough and subtractCost checks
        /// and for tooltip symbols, so these must be filled before it is built.
        /// </summary>
        public static ResourcePool startingResources;
        public static ResourcePool unfreezeCost;
        public static ResourcePool radioCost;

        /// <summary>
        /// This and the three getters below throw if initializeAll has not run (null array) or if
        /// the value is at or past the enum's bound.
        /// </summary>
        public static TerrainConsts getTerrainConsts(TerrainType terrain)
        {
            return terrainConsts[(int)terrain];
        }

        public static StructureConsts getStructureConsts(StructureType structure)
        {
            return structureConsts[(int)structure];
        }

        public static Technology getTechnology(Technologies techID)
        {
            return technologies[(int)techID];
        }

        public static ResourceConsts getResourceConsts(Resource res)
        {
            return resources[(int)res];
        }


        /// <summary>
        /// Must run before Interface is constructed, since that constructor reads unfreezeCost and
        /// radioCost and builds tooltip symbols through getResourceConsts.
        /// </summary>
        public static void initializeAll()
        {
            // The array length equals the ubound value, so there is no slot for ubound itself;
            // four terrain slots are filled here.
            terrainConsts = new TerrainConsts[(int)TerrainType.ubound];
            terrainConsts[(int)TerrainType.rocks] = new TerrainConsts(TerrainType.rocks, "Rocks", Color.grey(0.5f, 1f));
            terrainConsts[(int)TerrainType.fertile] = new TerrainConsts(TerrainType.fertile, "Fertile", Color.white);
            terrainConsts[(int)TerrainType.mushrooms] = new TerrainConsts(TerrainType.mushrooms, "Mushrooms", Color.white);
            terrainConsts[(int)TerrainType.crystals] = new TerrainConsts(TerrainType.crystals, "Crystals", Color.white);

            structureConsts = new StructureConsts[(int)StructureType.ubound];
            // These entries must exist before the cost and description lines below, which reach
            // them through getStructureConsts; the construction site alone has an alpha below 1.
            structureConsts[(int)StructureType.commandModule] = new StructureConsts(StructureType.commandModule, "CommandModule", -1, new Color(1f, 1f, 0.3f, 1f));
            structureConsts[(int)StructureType.habitatModule] = new StructureConsts(StructureType.habitatModule, "HabitatModule", 3, new Color(0f, 1f, 1f, 1f));
            structureConsts[(int)StructureType.hydroponicFarm] = new StructureConsts(StructureType.hydroponicFarm, "HydroponicFarm", 3, new Color(0f, 1f, 0f, 1f));
            structureConsts[(int)StructureType.technoForge] = new StructureConsts(StructureType.technoForge, "TechnoForge", 3, new Color(0f, 0f, 1f, 1f));
            structureConsts[(int)StructureType.solarCollector] = new StructureConsts(StructureType.solarCollector, "SolarCollector", 3, new Color(1f, 1f, 0f, 1f));
            structureConsts[(int)StructureType.nuclearReactor] = new StructureConsts(StructureType.nuclearReactor, "NuclearReactor", 3, new Color(1f, 0f, 0f, 1f));
            structureConsts[(int)StructureType.constructionSite] = new StructureConsts(StructureType.constructionSite, "ConstructionSite", 3, new Color(1f, 0.5f, 0f, 0.7f));
            structureConsts[(int)StructureType.antenna] = new StructureConsts(StructureType.antenna, "Antenna", 20, new Color(1f, 1f, 1f, 1f));
            structureConsts[(int)StructureType.laboratory] = new StructureConsts(StructureType.laboratory, "Laboratory", 3, new Color(1f, 1f, 1f, 1f));
            structureConsts[(int)StructureType.concrete] = new StructureConsts(StructureType.concrete, "Concrete", 1, new Color(1f, 1f, 1f, 1f));
            structureConsts[(int)StructureType.bunker] = new StructureConsts(StructureType.bunker, "Bunker", 1, new Color(1f, 1f, 1f, 1f));

            //Constructions costs:
            getStructureConsts(StructureType.habitatModule).constructionCost.changeResource(Resource.Cogs, 2);
            // With the line above, the habitat module's cost is Cogs 2 and Power 1; the reactor
            // later gets Special 1 and Cogs 5. The command module, construction site, laboratory
            // and concrete get no cost amounts here.
            getStructureConsts(StructureType.habitatModule).constructionCost.changeResource(Resource.Power, 1);
            getStructureConsts(StructureType.hydroponicFarm).constructionCost.changeResource(Resource.Cogs, 2);
            getStructureConsts(StructureType.technoForge).constructionCost.changeResource(Resource.Cogs, 3);
            getStructureConsts(StructureType.technoForge).constructionCost.changeResource(Resource.Power, 3);
            getStructureConsts(StructureType.solarCollector).constructionCost.changeResource(Resource.Cogs, 2);
            getStructureConsts(StructureType.nuclearReactor).constructionCost.changeResource(Resource.Special, 1);
            getStructureConsts(StructureType.nuclearReactor).constructionCost.changeResource(Resource.Cogs, 5);
            getStructureConsts(StructureType.antenna).constructionCost.changeResource(Resource.Cogs, 30);
            getStructureConsts(StructureType.antenna).constructionCost.changeResource(Resource.Power, 20);
            getStructureConsts(StructureType.bunker).constructionCost.changeResource(Resource.Cogs, 20);
            //end construction costs

            startingResources = new ResourcePool(true);
            // The opening stock is 36 Apples and 10 Cogs, plus the Power added below.
            startingResources.changeResource(Resource.Apples, 36);
            startingResources.changeResource(Resource.Cogs, 10);
            // The first day's power, as the reactor makes each new day.
            startingResources.changeResource(Resource.Power, NUCLEAR_REACTOR_POWER_OUTPUT);

            // Only the rocks terrain receives a texture list here; the other three keep whatever
            // their constructor gave them.
            getTerrainConsts(TerrainType.rocks).tileTextures = new string[3] { "rocks", "fertile", "crystal" };





            // Technologies.none gets a slot like the rest; the tech window skips it when it builds
            // buttons.
            technologies = new Technology[(int)Technologies.ubound];
            technologies[(int)Technologies.none] = new Technology(Technologies.none, "No Research", "[add description please : +2 thingamabob, +4 bloop]",10);
            technologies[(int)Technologies.advanced_engineering] = new Technology(Technologies.advanced_engineering, "Advanced Engineering", "Increases number of technicians per technoforge", 10);
            technologies[(int)Technologies.electrified_fence] = new Technology(Technologies.electrified_fence, "Electrified Fence", "Surplus power illuminates the fence at night", 5);
            technologies[(int)Technologies.advanced_hydroponics] = new Technology(Technologies.advanced_hydroponics, "Advanced Hydroponics", "Increases number of farmers per hydroponic farm", 10);
            technologies[(int)Technologies.alien_biology] = new Technology(Technologies.alien_biology, "Alien Biochemistry", "Can release deadly toxins", 10);
            technologies[(int)Technologies.alien_corpse] = new Technology(Technologies.alien_corpse, "Alien Corpse", "Gain insight into alien anatomy", 10);
            technologies[(int)Technologies.crystal_refraction] = new Technology(Technologies.crystal_refraction, "Crystal Refraction", "Solar Panels next to Crystals generate more power", 10);
            technologies[(int)Technologies.frequency_analysis] = new Technology(Technologies.frequency_analysis, "Frequency Analysis", "Maybe we can get off this rock?", 10);
            technologies[(int)Technologies.pulse_rifles] = new Technology(Technologies.pulse_rifles, "Pulse Rifles", "Increase soldier firepower", 10);
            technologies[(int)Technologies.weather_patterns] = new Technology(Technologies.weather_patterns, "Weather Patterns", "Laboratories can forecast weather", 10);

            // Only these four are allowed here, and the tech window's click handler ignores a
            // technology that is not allowed, so alien_biology, advanced_engineering and the
            // others cannot be picked there while not allowed.
            getTechnology(Technologies.electrified_fence).allow();
            getTechnology(Technologies.pulse_rifles).allow();
            getTechnology(Technologies.weather_patterns).allow();
            getTechnology(Technologies.alien_corpse).allow();





            // Sized by Resource.Max; Tooltip.addSymbols walks the same range, from Apples up to
            // Max.
            resources = new ResourceConsts[(int)Resource.Max];
            resources[(int)Resource.Apples] = new ResourceConsts(Resource.Apples, "Organics", "icon_food", Color.white);
            resources[(int)Resource.Cogs] = new ResourceConsts(Resource.Cogs, "Components", "icon_cog", Color.white);
            resources[(int)Resource.Power] = new ResourceConsts(Resource.Power, "Power", "icon_power", Color.white);
            resources[(int)Resource.Special] = new ResourceConsts(Resource.Special, "Antimatter", "icon_special", Color.white);

            // Power 5 plus Apples 3, checked with hasEnough before a colonist is unfrozen and then
            // subtracted.
            unfreezeCost = new ResourcePool(true);
            unfreezeCost.changeResource(Resource.Power, 5);
            unfreezeCost.changeResource(Resource.Apples, 3);

            // Power 10 plus Cogs 10, paid by the distress button.
            radioCost = new ResourcePool(true);
            radioCost.changeResource(Resource.Power, 10);
            radioCost.changeResource(Resource.Cogs, 10);


            // Descriptions are assigned after construction; nine structures get one here, and
            // habitatModule and concrete get none.
            getStructureConsts(StructureType.constructionSite).description = "Assign technicians to construct here";
            getStructureConsts(StructureType.laboratory).description = "Drag technicians to produce research. Drag colonists to convert into technicians";
            getStructureConsts(StructureType.technoForge).description = "Drag technicians to produce Components here.";
            getStructureConsts(StructureType.solarCollector).description = "Collects energy at a meager rate";
            getStructureConsts(StructureType.antenna).description = "Perhaps this could be our way out of here?";
            getStructureConsts(StructureType.bunker).description = "Drag civilians to train into soldiers";
            getStructureConsts(StructureType.commandModule).description = "Crashed spaceship. Still has a sinle operational reactor.";
            getStructureConsts(StructureType.hydroponicFarm).description = "Drag colonists to produce food";
            getStructureConsts(StructureType.nuclearReactor).description = "It hums ominously";
        }





        /// <summary>
        /// Recomputed on each read: a base of 3, plus 3 for pulse_rifles and 1 each for
        /// alien_corpse and alien_biology, so the range is 3 to 8. With pulse_rifles and
        /// alien_corpse researched it returns 7.
        /// </summary>
        public static int GetSoldierFirepower
        {
            get
            {
                int firepower=3;

                if(Utilities.Researched(Technologies.pulse_rifles)) firepower+=3;

                if(Utilities.Researched(Technologies.alien_corpse)) firepower+=1;

                if(Utilities.Researched(Technologies.alien_biology)) firepower+=1;

                return firepower;
            }
        }
    }
}
