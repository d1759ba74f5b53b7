using System.Linq;

namespace Pixels.Logic
{
    /// <summary>
    /// A logic rule is a class that has an "Execute" method. This method is called every day and does things like score
    /// and research techs. Add Logic Rule classes through inheriting from LogicRule and then adding it to the LogicFlow
    /// </summary>
    abstract public class LogicRule
    {
        abstract internal void execute();
    }
}
