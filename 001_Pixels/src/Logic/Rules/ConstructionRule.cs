/*
 * A rule whose daily execute does nothing.
 */
namespace Pixels.Logic.Rules
{
    class ConstructionRule : LogicRule
    {
        internal override void execute()
        {

        }
    }
}
