/*
 * A blast event. Each structure next to the reactor takes one damage, and each colonist there dies
 * with the chance set by a constant. The reactor then takes two damage and all its colonists die.
 */
using Pixels.Logic.Structures;
using System;
using System.Linq;

namespace Pixels.Logic.GameplayEvents
{
    public class NuclearReactorExploded : GameplayEvent
    {
        NuclearReactor reactor;

        internal override void execute()
        {
            foreach (var neighbour in reactor.OnTile.getAdjacentTiles())
            {
                if (neighbour.HasStructure)
                {
                    neighbour.StructureOnTile.damage();
                    // A copy is iterated because die clears the colonist's assignment, which
                    // changes the structure's assigned colonists.
                    foreach (var c in neighbour.StructureOnTile.AssignedColonists.ToArray())
                        if (Ur.Random.QuickRnd.d100 < GlobalConsts.COLONIST_DEATH_CHANCE_ADJACENT_TO_BLAST) c.die();
                }
            }
            // Two calls give the reactor double the damage its neighbours take.
            reactor.damage();
            reactor.damage();

            foreach (var c in reactor.AssignedColonists.ToArray())
            {
                c.die();
            }
        }

        public NuclearReactorExploded(NuclearReactor reactor)
        {
            this.reactor = reactor;
        }
    }
}
