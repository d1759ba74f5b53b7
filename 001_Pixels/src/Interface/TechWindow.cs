/*
 * A Window subtype that adds nothing to the base window's title, placement and dragging.
 */
namespace Pixels.Interface
{
    class TechWindow : Window
    {
        public TechWindow(string title, int x, int y, int w, int h)
            : base(title, x, y, w, h)
        {
        }
    }
}
