/*
 * For each soldier assigned to a tile-discovery target, scouts that tile if it is not yet visible,
 * counts it, and queues an event for any reward the map returns. Every assigned soldier is then
 * released, and one summary event reports the count.
 */
namespace Pixels.Logic.Rules
{
    class ScoutingRule : LogicRule
    {
        internal override void execute()
        {
            int tilesScouted = 0;
            foreach (var c in World.Colony.allColonists)
            {
                if (c.MyOccupation == Colonist.Occupation.soldier)
                {
                    if (c.AssignedToTarget != null)
                    {
                        if (c.AssignedToTarget is TileDiscoveryHandle)
                        {
                            // Tiles that are already visible are neither counted nor scouted
                            // again.
                            if (c.AssignedToTarget.getTile().visibility != Visibility.visible)
                            {
                                tilesScouted++;

                                var reward = World.Map.scoutTile(c.AssignedToTarget.getTile());
                                if (reward != null)
                                {
                                    World.Logic.injectEvent(new GameplayEvents.FoundSomethingWhileScoutingEvent(c.AssignedToTarget.getTile(),  reward));
                                }
                            }
                        }

                        // Releasing the soldier changes idleColonists, not allColonists, so the
                        // loop is not disturbed. To scout again, the soldier must be reassigned.
                        c.AssignedToTarget = null;
                    }
                }
            }

            // When nothing was scouted, no summary event is queued.
            if (tilesScouted > 0)
            {
                World.Logic.injectEvent(new GameplayEvents.RegularScoutEvent(tilesScouted));
            }
        }
    }
}
