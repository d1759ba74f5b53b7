/*
 * A movable backdrop panel. Each new window is stacked above earlier ones in draw order. When
 * visible it renders a modal sprite. Dragging with the left mouse button while it is highlighted
 * shifts its local position by the mouse delta.
 */
namespace Pixels.Interface
{
    public class Window : InterfaceElement
    {
        string title;
        /// <summary>
        /// Shared by all windows and only ever increased.
        /// </summary>
        static int zcounter;

        public Window(string title, int x, int y, int w, int h)
        {
            localPosition = new Ur.Rect(x, y, w, h);
            this.title = title;
            // The first window gets zed 10010 and the second 10020, so later windows always get a
            // higher zed.
            zed = 10000 + (++zcounter) * 10;
        }

        public override bool respondsToHilite
        {
            get { return true; }
        }

        public override void render()
        {
            if (!Visible) return;

            var background = Render.spriteInBox("modal", ScreenRect, true);
            background.zed = zed;
        }

        public override void input(Sargon.InputState state)
        {
            if (!Visible) return;

            // Dragging happens only while the window itself is highlighted.
            if (IsHilit && state.captureKeyHeld(Sargon.Keys.MouseLeft))
                move(state.mouseDelta);
        }

        private void move(Ur.crds2 delta)
        {
            localPosition = localPosition.move(delta.x, delta.y);
        }

        public override void tick()
        {
        }

        /// <summary>
        /// True when the window or any direct child is highlighted. Deeper descendants are not
        /// checked.
        /// </summary>
        private bool AmIOrAnyOfMyChildrenHilit
        {
            get
            {
                if (IsHilit) return true;

                foreach (InterfaceElement child in children)
                    if (child.IsHilit) return true;

                return false;
            }
        }

        internal void show()
        {
            visible = true;
        }

        internal void hide()
        {
            visible = false;
        }
    }
}
