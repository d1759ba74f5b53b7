/*
 * An event wrapping a reward found on a tile. execute applies the reward's effects, and the
 * description quotes what was found.
 */
namespace Pixels.Logic.GameplayEvents
{
    class FoundSomethingWhileScoutingEvent : GameplayEvent
    {
        Tile tile;
        ScoutingReward reward;

        internal override void execute()
        {
            // reward must be non-null. ScoutingRule only creates this event when the map returned
            // a reward.
            reward.applyEffects();
        }

        public FoundSomethingWhileScoutingEvent(Tile tile, ScoutingReward reward)
        {
            this.tile = tile;
            this.reward = reward;
        }

        internal override string getLongDescription()
        {
            return "While scouting, your soldiers have found " + reward.getDescription();
        }
    }
}
