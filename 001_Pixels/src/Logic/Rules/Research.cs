/*
 * Each day, adds the colony's research total to the current technology. Once it is researched, an
 * announcement is queued and the current research is cleared.
 */
namespace Pixels.Logic.Rules
{
    class Research : LogicRule
    {
        internal override void execute()
        {
            if (World.CurrentResearch != Technologies.none)
            {
                var t = GlobalConsts.getTechnology(World.CurrentResearch);
                t.advanceResearch(World.Colony.totalResearch);

                if (t.researched)
                {
                    World.Logic.injectEvent(new GameplayEvents.TechResearchedEvent(t.ID));
                    // With research cleared to none, later days skip research until another
                    // technology is chosen.
                    World.CurrentResearch = Technologies.none;
                }
            }
        }
    }
}
