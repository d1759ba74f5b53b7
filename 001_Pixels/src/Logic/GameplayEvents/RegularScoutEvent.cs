/*
 * A report-only event that logs how many tiles the scouts explored. Executing it changes nothing.
 */
namespace Pixels.Logic.GameplayEvents
{
    class RegularScoutEvent : GameplayEvent
    {
        int numTiles;

        public RegularScoutEvent(int numTiles)
        {
            this.numTiles = numTiles;
        }

        internal override void execute()
        {

        }

        internal override string getLongDescription()
        {
            // A count of 3 gives "Your scouts have explored 3 new regions".
            return "Your scouts have explored " + numTiles.ToString() + " new regions";
        }
    }
}
