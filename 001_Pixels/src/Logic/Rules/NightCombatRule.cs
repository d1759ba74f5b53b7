using Ur.Random;

namespace Pixels.Logic.Rules
{
    /// <summary>
    /// Rolls the alien offense and lets a breach event through only when it beats the total
    /// defense; otherwise the night is logged as peaceful.
    /// </summary>
    class NightCombatRule : LogicRule
    {
        internal override void execute()
        {
            int defense = World.Colony.totalDefense;

            // A roll between -6 and 6, so a defense of 6 or more always holds if the upper bound
            // is exclusive or inclusive alike.
            int offense = QuickRnd.range(-6, 6);

            if (offense > defense)
            {
                World.Logic.injectEvent(new Pixels.Logic.GameplayEvents.AliensBrokeThrough());
            }
            else
            {
                World.Logic.injectEvent(new Pixels.Logic.GameplayEvents.NothingHappenedEvent());
            }
        }
    }
}
