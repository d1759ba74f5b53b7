/*
 * A report-only event announcing a finished technology by name. The Research rule completes the
 * research before queuing this.
 */
namespace Pixels.Logic.GameplayEvents
{
    class TechResearchedEvent : GameplayEvent
    {
        Technologies tech;

        public TechResearchedEvent(Technologies tech)
        {
            this.tech = tech;
        }

        internal override void execute()
        {

        }

        internal override string getLongDescription()
        {
            return "You researched " + GlobalConsts.getTechnology(tech).name;
        }
    }
}
