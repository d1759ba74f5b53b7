using System;
using System.Collections.Generic;
using Ur;

namespace Pixels.Logic {
    /* Enum: Resource
     * Resources that the colony may possess. */
    public enum Resource {
        Apples, //Food
        Cogs, //Parts (raw materials)
        Special, //Rare stuff. Endgame materials.
        Power, //Power to run structures. 
        /// <summary>
        /// Max marks the number of resource kinds and is not a resource itself.
        /// </summary>
        Max
    };

    /* Enum <Direction>*/
    public enum Direction { none, north, northeast, east, southeast, south, southwest, west, northwest, ubound }

    /* Enum: TerrainType 
     * Different types of terrain. */
    public enum TerrainType {
        none,
        rocks,
        fertile,
        mushrooms,
        crystals,
        /// <summary>
        /// ubound marks the end of the range and is not a terrain type. Terrain names are also
        /// sprite names in the renderer.
        /// </summary>
        ubound
    };

    /* Enum: StructureType 
     * Different types of structure */
    public enum StructureType {
        constructionSite,
        commandModule,
        hydroponicFarm,
        habitatModule,
        technoForge,
        solarCollector,
        nuclearReactor,
        laboratory,
        concrete,
        antenna,
        bunker,
        /// <summary>
        /// ubound marks the end of the range. Structure names are also sprite names in the
        /// renderer.
        /// </summary>
        ubound
    }

    /* Enum: Technologies
     * List of technologies which have been, are currently, and can be researched. */
    public enum Technologies {
        none,
        electrified_fence,
        advanced_hydroponics,
        advanced_engineering,
        pulse_rifles,
        alien_corpse,
        frequency_analysis,
        crystal_refraction,
        weather_patterns,
        alien_biology,
        ubound
    }

    /* Enum: Visibility
     * Possible visibility levels for a tile. */
    public enum Visibility { dark, discoverable, visible };
}
