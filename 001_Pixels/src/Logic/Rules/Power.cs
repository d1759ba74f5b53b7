/*
 * Converts all stored power into defence at two power per point, then empties the power store.
 */
namespace Pixels.Logic.Rules
{
    class Power : LogicRule
    {
        internal override void execute()
        {
            int power = World.Colony.accumulatedResources[Resource.Power];
            // Integer division: 7 power gives 3 defence, and the odd unit is lost because all 7
            // are spent below.
            World.Colony.totalDefense += (power / 2);

            World.Colony.accumulatedResources.changeResource(Resource.Power, -power);
        }
    }
}
