/*
 * A non-interactive text element: each render draws its fixed string in its screen box with the
 * set alignment, colour, alpha and size, and it ignores input and ticks.
 */
using Ur;

using Sargon;


namespace Pixels.Interface
{
    public class Label : InterfaceElement
    {
        string myString;

        public Sargon.Text.VAlign verticalAlign;

        public Sargon.Text.HAlign horizontalAlign;

        /// <summary>
        /// No code here changes it, so every label draws at size 22.
        /// </summary>
        uint characterSize = 22;

        public Color color = Color.white;

        public float alpha=1.0f;

        public override void render()
        {

            
            if (!Visible) return;


            var txt = Render.textInBox(ShownString, ScreenRect, true);

            txt.horizontalAlign = horizontalAlign;
            txt.verticalAlign = verticalAlign;

            txt.color = color;
            txt.alpha = alpha;

            txt.characterSize = characterSize;

            // Uses zed as is, whereas Button multiplies it by 10.
            txt.zed = zed; 
        }

        string ShownString
        {
            get
            {
                return myString;
            }


        }

        public Label(string shownString, int x, int y, int w, int h)
        {
            myString = shownString;

            localPosition = new Rect(x, y, w, h);
        }

        public override void input(InputState state) { }

        public override void tick() { }
    }
}
