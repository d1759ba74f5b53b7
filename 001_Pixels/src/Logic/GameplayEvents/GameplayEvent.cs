using System.Linq;

namespace Pixels.Logic.GameplayEvents
{
    /// <summary>
    /// Classes that inherit from GameplayEvent are usually interpreted somewhere in the Interface package. Creation and execution of Gameplay Events is
    /// handled by the Logic package.
    /// </summary>
    abstract public class GameplayEvent
    {
        /// <summary>
        /// Runs the effects of the event on the world during the end-of-turn pass.
        /// </summary>
        internal abstract void execute();

        /// <summary>
        /// Text that is shown in the turn log and written to the debug log.
        /// </summary>
        internal virtual string getLongDescription()
        {
            return "[insert description]";
        }
    }
}
