/*
 * On day index 2, shows a one-off message about salvaging parts for a transponder. On other days
 * it shows nothing.
 */
using Pixels.Logic;

namespace Pixels.Logic.Rules
{
    class DailyMessageRules : LogicRule
    {
        internal override void execute()
        {
            // The message appears only while the day index equals 2.
            if (World.DAY_INDEX == 2)
            {
                Pixels.Interface.Interface.createMessage("Our Chief Engineer informs us it might be possible to salvage some components to create a very strong subspace transponder. That might just be our way off this rock. It would cost a lot of resources though. Perhaps we should focus on more pressing concerns, such as food and shelter?", false);
            }
            else
            {


            }
        }
    }
}
