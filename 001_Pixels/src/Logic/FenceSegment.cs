/*
 * One fence edge: a structure's tile paired with an adjacent tile that has no structure.
 */
namespace Pixels.Logic
{
    public class FenceSegment
    {
        Tile inner;
        Tile outer;

        internal FenceSegment(Tile inner, Tile outer)
        {
            this.inner = inner;
            this.outer = outer;
        }
    }

}
