using System;
using System.Collections.Generic;
using Sargon;
using Ur;
using Pixels.Logic;
using Pixels.Interface;
using Pixels.Rendering;
using System.Linq;

namespace Pixels
{
    /// <summary>
    /// Contains a series of static utility methods to draw sprites and text.
    /// 
    /// Follows the formula that names must follow: SC for absolute screen coords,
    /// WC for absolute world coords.
    /// 
    /// draw uses SC coords, while
    /// isoDraw uses WC coords.
    /// 
    /// There are three levels of drawing (likely to change).
    /// * draw draws directly in the screen.
    /// * renderSC draws the sprite in a special layer. These layers are arranged
    /// around by Canvas, stored in the Game.canvas variables.
    /// * renderWC renders in the main world canvas. Furthermore, isoRender renders
    /// the sprite in Isometric coordinates, which makes it (probably a very simple)
    /// the best method : isoRender(sprite, X, Y, sprite.scale);
    /// </summary>
    public static class Render
    {
        #region Constants
        const float LINE_WIDTH = 0.5f;
        #endregion
        #region Fields
        internal static Camera Camera;
        public static float symbolZ = 0.0f;
        public static Canvas canvas;
        #endregion

        #region Methods

        #region Sprites
        /// <summary>
        /// Draws a sprite in the World Layer.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="position"></param>
        /// <param name="temporary"></param>
        /// <returns></returns>
        public static Sprite sprite(Texture t, crds2 position, float scale, bool temporary)
        {
            Sprite r = new Sprite();
            r.texture = t;
            r.centered = true;
            r.coords = position;
            r.scale = new crds2(scale, scale);
            r.temporary = temporary;

            if (canvas != null)
                canvas.add(r);
            return r;
        }

        /// <summary>
        /// Creates a sprite with centered null, that fits in a given rect.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="r"></param>
        /// <returns></returns>
        public static Sprite spriteInBox(Texture t, Rect r, bool temporary)
        {
            Sprite s = new Sprite();
            s.texture = t;
            s.fit(r);
            s.temporary = temporary;

            if (canvas != null)
                canvas.add(s);
            return s;
        }

        /// <summary>
        /// Generates sprites in order to cover a certain rect with a repeated texture.
        /// Rounds up the amount of tiles, so that there are no missing tiles.
        /// </summary>
        /// <param name="t"></param>
        /// <param name="ul"></param>
        /// <param name="lr"></param>
        /// <returns></returns>
        public static Sprite[] tile(Texture t, crds2 ul, crds2 lr, float scale = 1.0f)
        {
            crds2 size = lr - ul;
            List<Sprite> l = new List<Sprite>();
            float STW = t.width * (scale);
            float STH = t.height * (scale);

            // Rounds up to a whole tile count, so exact multiples gain no extra tile: a width of
            // 64 with 32-pixel tiles gives 2 tiles, not 3.
            int numX = (int)Math.Ceiling(size.x / (STW));
            int numY = (int)Math.Ceiling(size.y / (STH));

            for (int iy = 0; iy < numY; iy++)
            {
                for (int ix = 0; ix < numX; ix++)
                {
                    Sprite S = new Sprite();
                    S.texture = t;

                    float tw = STW;
                    float th = STH;
                    // The last column and row are shortened to the leftover size, and the subrect
                    // below crops the texture to match so the tile is cropped rather than
                    // squashed.
                    if (ix == numX - 1)
                        tw = size.x - (numX - 1) * STW;
                    if (iy == numY - 1)
                        th = size.y - (numY - 1) * STH;


                    // Tiles are laid from the upper left corner.
                    S.fit(ul.x + STW * ix, ul.y + STH * iy, tw, th);

                    S.explicit_subrect(
                        0,
                        0,
                        Maths.floor(t.width * (tw / STW)),
                        Maths.floor(t.height * (th / STH))
                    );
                    l.Add(S);
                }
            }
            foreach (Sprite s in l)
            {
                // Unlike the other helpers, there is no null check here, so a null canvas throws.
                canvas.add(s);
            }
            return l.ToArray();
        }

        public static Sprite[] ninegrid(Texture t, crds2 ul, crds2 lr, bool temporary)
        {
            Sprite[] sprites = new Sprite[9];

            for (int i = 0; i < 9; i++)
            {
                sprites[i] = new Sprite();
                sprites[i].texture = t;
            }
            // The texture must carry an integer "margin" in its metadata; if it is missing or not
            // a number, Parse throws. Corners are drawn margin by margin, and the edges stretch
            // across the rest.
            int margin = Int32.Parse(t.get_metadata("margin"));
            float width = (lr.x - ul.x);
            float height = (lr.y - ul.y);

            // If the rect is narrower than twice the margin, the middle width becomes negative.
            float cwidth = width - (2 * margin);
            float cheight = height - (2 * margin);

            float lefth = ul.x;
            float midh = ul.x + margin;
            float righth = lr.x - margin;

            float upperv = ul.y;
            float midv = ul.y + margin;
            float lowerv = lr.y - margin;

            sprites[0].fit(lefth, upperv, margin, margin);
            sprites[0].named_area("upper_left");
            sprites[1].fit(midh, upperv, cwidth, margin);
            sprites[1].named_area("upper");
            sprites[2].fit(righth, upperv, margin, margin);
            sprites[2].named_area("upper_right");
            sprites[3].fit(lefth, midv, margin, cheight);
            sprites[3].named_area("left");
            sprites[4].fit(midh, midv, cwidth, cheight);
            sprites[4].named_area("center");
            sprites[5].fit(righth, midv, margin, cheight);
            sprites[5].named_area("right");
            sprites[6].fit(lefth, lowerv, margin, margin);
            sprites[6].named_area("lower_left");
            sprites[7].fit(midh, lowerv, cwidth, margin);
            sprites[7].named_area("lower");
            sprites[8].fit(righth, lowerv, margin, margin);
            sprites[8].named_area("lower_right");

            foreach (var s in sprites)
            {
                s.temporary = temporary;
                canvas.add(s);
            }

            return sprites;
        }
        #endregion

        #region Text
       
        /// <summary>
        /// Uses the DefaultTypeface to display a text at a position
        /// in WC coordinates (probably SC)
        /// </summary>
        /// <param name="text"></param>
        /// <param name="position"></param>
        /// <param name="temporary"></param>
        /// <returns></returns>
        public static Text text(string txt, crds2 position, float width = 1000, float scale = 1.0f, bool temporary = false)
        {
            Text t = new Text(txt);
            t.rect = new Rect(position.x, position.y, width, 100);
            t.scale = new crds2(scale, scale);
            t.temporary = temporary;
            if (canvas != null)
                canvas.add(t);
            return t;
        }

        /// <summary>
        /// Creates a text that fits in a Rect.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="rect"></param>
        /// <returns></returns>
        internal static Text textInBox(string text, Rect rect, bool temporary)
        {
            Text t = new Text(text, rect);
            t.rect = rect;
            t.scale = crds2.one;
            t.temporary = temporary;
            
            if (canvas != null)
                canvas.add(t);
            return t;
        }

        #endregion
        #region Lines and other things
       
        public static Sprite line2d(Texture t, crds2 a, crds2 b, float width, bool temporary)
        {
            Sprite l = new Sprite();
            l.texture = t;

            crds2 c = b - a;
            float ancho = width * Camera.zoom * LINE_WIDTH;
            // Keeps a line at least one pixel wide at small zoom.
            if (ancho < 1) ancho = 1;
            l.fit(a.x, a.y, c.lenght, ancho);
            l.centered = true;
            l.coords = a.lerp(b, 0.5f);
            l.rotation = Maths.get_angle(c.x, c.y);
            l.temporary = temporary;

            if (canvas != null)
                canvas.add(l);

            return l;

        }

        public static Sprite line3d(Texture t, crds3 A, crds3 B, float width, bool temporary)
        {
            Sprite l = new Sprite();
            l.texture = t;

            crds2 a = Camera.project(A);
            crds2 b = Camera.project(B);

            crds2 c = b - a;
            float ancho = width * Camera.zoom * LINE_WIDTH;
            if (ancho < 1) ancho = 1;
            l.fit(a.x, a.y, c.lenght, ancho);
            l.centered = true;
            l.coords = a.lerp(b, 0.5f);
            l.rotation = Maths.get_angle(c.x, c.y);
            l.temporary = temporary;
            l.zed = 0;
            if (canvas != null)
                canvas.add(l);

            return l;

        }

        public static Sprite Symbol(crds2 sc, Texture symbol, int amount, int plusMinus = 0)
        {
            Sprite T = Render.sprite(symbol, sc, 1, true);
            // The count sits 20 pixels right of and 15 pixels above the symbol.
            Text t = Render.text(amount.ToString(), sc + new crds2(20, -15), temporary: true);

            T.zed = symbolZ;
            t.zed = symbolZ;

            return T;
        }


        #endregion

        
        #endregion
    }
}
