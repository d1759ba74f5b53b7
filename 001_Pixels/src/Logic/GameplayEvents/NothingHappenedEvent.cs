/*
 * An event with no effect, logged as a peaceful night when no breach is rolled.
 */
namespace Pixels.Logic.GameplayEvents
{
    class NothingHappenedEvent : GameplayEvent
    {
        internal override void execute()
        {

        }

        internal override string getLongDescription()
        {
            return "It was a peaceful night";
        }
    }
}
