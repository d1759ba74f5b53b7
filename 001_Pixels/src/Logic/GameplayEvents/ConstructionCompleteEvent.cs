/*
 * Turns a finished construction site into its final structure. execute frees the site's colonists,
 * removes the site and spawns the target type on the same tile. Building an antenna also marks the
 * radar as built.
 */
using Pixels.Logic.Structures;
using System.Linq;

namespace Pixels.Logic.GameplayEvents
{
    class ConstructionCompleteEvent : GameplayEvent
    {
        ConstructionSite site;
        StructureType structure;
        Tile tile;

        public ConstructionCompleteEvent(ConstructionSite site)
        {
            this.site = site;
            // Type and tile are captured now because destroyStructure sets the site's OnTile to
            // null before the new structure is spawned.
            this.structure = site.eventualType;
            this.tile = site.OnTile;
        }

        internal override void execute()
        {
            // free the colonists before we destroy the site	
            foreach (var c in site.AssignedColonists.ToArray()) c.AssignedToTarget = null;
            
            // The site is cleared off the tile before the new structure is placed there.
            // spawnStructure then rebuilds the fence segments.
            World.Colony.destroyStructure(site);
            World.Colony.spawnStructure(structure, tile.x, tile.y);

            if (structure == StructureType.antenna) World.RadarBuilt = true;
        }

        internal override string getLongDescription()
        {
            return GlobalConsts.getStructureConsts(this.structure).className + " has finished construction";
        }
    }
}
