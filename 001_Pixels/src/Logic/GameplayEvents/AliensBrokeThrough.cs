/*
 * A breach event whose outcome is fixed when it is built and applied later. execute either flags
 * the chosen structure destroyed, leaving Colony.cleanup to clear it, or kills a random colonist.
 * The description reads the same fields.
 */
using System.Linq;
using Ur.Random;

namespace Pixels.Logic.GameplayEvents
{
    /// <summary>
    /// Night breach. The constructor rolls the outcome once: a roll under 15 kills one colonist, 15
    /// to 29 destroys one structure, picked here, and anything higher does no damage.
    /// </summary>
    class AliensBrokeThrough : GameplayEvent
    {
        int numDead = 0;
        int numDestroyed = 0;
        Structure overrun;

        public AliensBrokeThrough()
        {
            int roll = QuickRnd.d100;
            if (roll < 15) numDead = 1;
            else if (roll < 30) numDestroyed = 1;

            // Picking the structure here lets the description name it before execute runs. With no
            // structures, overrun stays null and nothing is destroyed.
            if (numDestroyed > 0 && World.Colony.allStructures.Count > 0)
                overrun = Ur.Utility.GetRandom(World.Colony.allStructures.ToArray());
        }

        internal override void execute()
        {
            if (numDestroyed > 0)
            {
                // The structure is only flagged here. It stays on its tile until Colony.cleanup
                // removes it.
                if (overrun != null) overrun.destroyed = true;
            }
            else if (numDead > 0)
            {
                var colonist = Ur.Utility.GetRandom(World.Colony.allColonists.ToArray());
                colonist.die();
            }
        }

        internal override string getLongDescription()
        {
            string s = "Our defenses faltered! Aliens managed to break through and wreak havoc ";
            string outcome = "";

            if ((numDead + numDestroyed) == 0)
                outcome = " but fortunately no damage has been done!"; 

            else if (numDestroyed > 0)
            {
                // With no structure to name, the description is an empty string.
                if (overrun == null) return "";
                outcome = " and they overrran our " + overrun.getName();
            }
            else if (numDead > 0)
            {
                outcome = " and they devoured a colonist! ";
            }

                return s + outcome;
        }
    }
}
