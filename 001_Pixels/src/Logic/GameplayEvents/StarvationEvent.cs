/*
 * Kills a random subset of colonists and logs the count. The count is fixed when the event is
 * created by the food rule.
 */
using System.Linq;

namespace Pixels.Logic.GameplayEvents
{
    public class StarvationEvent : GameplayEvent
    {
        int numToStarve = 0;

        internal override string getLongDescription()
        {
            return numToStarve.ToString() + " people died due to starvation!";
        }

        public StarvationEvent(int numToStarve)
        {
            this.numToStarve = numToStarve;
        }
        internal override void execute()
        {
            // Colonists are copied to an array first, because each die removes that colonist from
            // allColonists.
            var people = World.Colony.allColonists.ToArray();
            var dude_who_starve = Utils.randomSubset(people, numToStarve);

            foreach (var c in dude_who_starve)
            {
                c.die();
            }
        }
    }
}
