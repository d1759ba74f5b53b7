/*
 * A clickable element that draws a tinted sprite under a shadowed label and fires Click when Q is
 * pressed while the button is hilited. A click also starts a brief shrink-and-return animation:
 * clickSigma advances from just above 0 to 1 during render and drives scale, and -1 means idle.
 */
using System;
using Sargon;
using Ur;

namespace Pixels.Interface
{
    public class Button : InterfaceElement
    {
        public string textureID = "";
        public Color color = Color.white;

        public string label = "[btn]";

        /// <summary>
        /// Negative means idle; startClick sets it to 0.001 so the checks for values above 0 in
        /// render and scale start passing.
        /// </summary>
        protected float clickSigma = -1;

        public Button(string label, int x, int y, int w, int h)
        {
            localPosition = new Rect(x, y, w, h);
            this.label = label;
        }

        public override void render()
        {
            if (!Visible) return;

            var sprite = Render.spriteInBox(textureID, ScreenRect.scaleFromCenter(scale), true);

            sprite.color = color;

            // Sprite, shadow and text share a base of zed*10 with offsets 0, 0.2 and 1, which
            // keeps the three layers in a fixed order inside one element step of 10.
            sprite.zed = zed * 10f;

            var TEXT_shadow = Render.textInBox(label, ScreenRect.move(1, 1), true);

            TEXT_shadow.color = new Color(0, 0, 0, 1);

            var TEXT = Render.textInBox(label, ScreenRect, true);

            TEXT_shadow.zed = zed * 10f + 0.2f;

            TEXT.zed = zed * 10f + 1f;

            // Advances 4 per second of frame time, so the animation lasts about a quarter second
            // before it resets to -1.
            if (clickSigma > 0)
                clickSigma += Game.frame_time * 4f;


            if (clickSigma > 1)
                clickSigma = -1;
        }

        public override void input(InputState state)
        {
            if (!Visible) return;

            if (IsHilit)
                if (Keys.Q.pressed())
                {
                    if (Click != null) Click();

                    startClick();
                }
        }

        void startClick()
        {
            clickSigma = 0.001f;
        }

        protected float scale
        {
            get
            {
                if (clickSigma > 0 && clickSigma < 1)
                {
                    // At 0.001 the scale is about 1.0, at 0.5 it dips to 0.9, and at 1 it is back
                    // to 1.0.
                    return 0.9f + (Maths.abs(0.5f - clickSigma) * 0.2f);
                }
                return 1;
            }
        }

        public event Action Click;


        public override void tick()
        {
        }

        public override bool respondsToHilite
        {
            get { return true; }
        }
    }
}
