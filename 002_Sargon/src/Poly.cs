/*
 * Wraps an SFML convex shape as a renderable polygon. Write-only properties pass vertices, colors
 * and outline thickness straight to the native shape, and the constructor sets default styling.
 * `display` hands the polygon to the renderer, and `Dispose` releases the native shape.
 */
using System;

namespace Sargon
{
    public class Poly : Renderable, IDisposable
    {
        internal SFML.Graphics.ConvexShape native_shape;

        /// <summary>
        /// The point count is set before any point is written, so indices 0 to Length-1 are valid
        /// and points from an earlier, longer array are dropped.
        /// </summary>
        public Ur.crds2[] vertices { set {native_shape.SetPointCount ((uint)value.Length); for( uint a = 0; a < value.Length; ++a ) native_shape.SetPoint (a, new SFML.Window.Vector2f (value[a].x, value[a].y));}}
        public Color fill_color { set {native_shape.FillColor = Utility.to_sfml_color(value);} }
        public Color border_color { set {native_shape.OutlineColor = Utility.to_sfml_color(value);} }
        public float border_thickness { set {native_shape.OutlineThickness = value;} }

        public Poly (Ur.crds2[] coords = null)
        {
            native_shape = new SFML.Graphics.ConvexShape ();
            // With null coords the shape keeps zero points until `vertices` is assigned.
            if(coords != null) vertices = coords;

            border_color = (Color)0xFFFFFFFFu;
            fill_color = (Color)0xFF404040u;
            border_thickness = 1;
        }

        protected internal override void display () {Rendering.Renderer.render_poly (this);}

        protected virtual void Dispose(bool disposing)
        {
            // The native shape is released only on the explicit `Dispose()` path.
            if(disposing)
                if(native_shape != null)
                    native_shape.Dispose ();
        }
        public void Dispose ()
        {
            Dispose (true);
            GC.SuppressFinalize(this);
        }
    }
}
