/*
 * Draws one technology as a faint panel with its name and description. While the technology is not
 * allowed, the text is hidden and the name greyed. A researched technology is tagged, and the
 * current research shows a bulb icon and a progress percentage.
 */
namespace Pixels.Interface
{
    class TechButton : Button
    {
        public readonly Pixels.Logic.Technologies techID;

        public TechButton(Pixels.Logic.Technologies tech, int x, int y, int w, int h)
            : base("", x, y, w, h)
        {
            techID = tech;
        }

        public override void render()
        {
            if (!Visible) return;

            string name = GlobalConsts.getTechnology(techID).name;
            string description = GlobalConsts.getTechnology(techID).description;

            // A technology that is not allowed shows a placeholder name and no description,
            // whatever its real text.
            if (!Pixels.Logic.Utilities.Allowed(techID))
            {
                name = "[not yet available]";
                description = "";
            }

            var background = Render.spriteInBox("white", ScreenRect, true);
            background.color = new Sargon.Color(1f, 1f, 1f, 0.02f);
            // Highlighting raises the background alpha from 0.02 to 0.1.
            if (IsHilit) background.alpha = 0.1f;
            background.zed = zed * 10f;

            var title = Render.textInBox(name, ScreenRect, true);
            title.verticalAlign = Sargon.Text.VAlign.Top;
            title.color = Sargon.Color.white;
            // Both text items use zed one step above the background, so they draw over it.
            title.zed = (zed + 1) * 10f;

            var details = Render.textInBox(description, ScreenRect.move(0f, 15f), true);
            details.verticalAlign = Sargon.Text.VAlign.Top;
            details.color = Sargon.Color.grey(0.7f, 1f);
            details.zed = (zed + 1) * 10f;
            details.characterSize = 16;

            if (!Pixels.Logic.Utilities.Allowed(techID))
                title.color = Sargon.Color.grey(0.8f, 1f);

            // This runs after the grey tint, so a researched technology is white even if the grey
            // was applied.
            if (Pixels.Logic.Utilities.Researched(techID))
            {
                title.color = Sargon.Color.white;
                title.text += " (researched)";
            }

            if (Pixels.Logic.World.CurrentResearch == techID)
            {
                // The bulb is a square with sides as long as the button is high, placed 30 in from
                // the left edge.
                var bulb = Render.spriteInBox("icon_bulb", new Ur.Rect(ScreenRect.x0 + 30f, ScreenRect.y0, ScreenRect.h, ScreenRect.h), true);
                bulb.zed = (zed + 2) * 10f;

                // Multiplying by 100 before the integer division keeps the percentage. With 30
                // invested out of a cost of 120, 3000 / 120 gives "(25%)".
                int percent = 100 * GlobalConsts.getTechnology(techID).researchInvested / GlobalConsts.getTechnology(techID).cost;
                title.text += " (" + percent + "%)";
            }
        }
    }
}
