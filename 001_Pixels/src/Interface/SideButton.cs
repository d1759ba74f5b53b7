/*
 * A button drawn as a side-tab sprite with an icon on top. As its scale drops, the button slides
 * sideways. Its visibility is switched by hide and show.
 */
namespace Pixels.Interface
{
    class SideButton : Button
    {
        string symbol;

        public SideButton(int x, int y, int w, int h, string symbol)
            : base("", x, y, w, h)
        {
            this.symbol = symbol;
        }

        public override void render()
        {
            if (!Visible) return;

            // At scale 1 the offset is 0. At scale 0.8 it is 20, which shifts both the background
            // and the icon right by 20.
            float offset = (1f - scale) * 100f;

            var background = Render.spriteInBox("side_button", ScreenRect.move(offset, 0f), true);
            background.color = color;

            // Once clickSigma is positive, each render adds four times the frame time to it. When
            // it passes 1 it is set to -1, which stops the growth.
            if (clickSigma > 0f) clickSigma += Sargon.Game.frame_time * 4f;
            if (clickSigma > 1f) clickSigma = -1f;

            background.zed = zed * 10f;

            // The icon sits 10 to the right of the box centre plus the slide offset. Its zed is
            // one above the background's, so it is drawn over it.
            var icon = Render.sprite(symbol, ScreenRect.center() + new Ur.crds2(10f + offset, 0f), 1f, true);
            icon.zed = background.zed + 1f;
        }

        public override void input(Sargon.InputState state)
        {
            base.input(state);
        }

        public void hide()
        {
            visible = false;
        }

        public void show()
        {
            visible = true;
        }
    }
}
