/*
 * Each day, every colonist eats one apple from stored resources. On a shortfall, all apples are
 * used up and a starvation event is queued.
 */
using Pixels.Logic.GameplayEvents;

namespace Pixels.Logic.Rules
{
    public class FoodAndStarvation : LogicRule
    {
        internal override void execute()
        {
            int food = World.Colony.accumulatedResources[Resource.Apples];
            int peopleToFeed = World.Colony.allColonists.Count;

            if (food < peopleToFeed)
            {
                World.Colony.accumulatedResources.changeResource(Resource.Apples, -food);

                int unfed = peopleToFeed - food;

                // With 5 colonists and 2 apples, 3 go unfed and floor(3 × 0.5 + 1) = 2 starve. A
                // shortfall of 1 still kills 1.
                int unluckyPoor = Ur.Maths.floor(unfed * 0.5f + 1);

                World.Logic.injectEvent(new StarvationEvent(unluckyPoor));
            }
            else
            {
                World.Colony.accumulatedResources.changeResource(Resource.Apples, -peopleToFeed);
            }
        }
    }
}
