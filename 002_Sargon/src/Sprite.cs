using Ur;
using SFML.Graphics;

namespace Sargon {
  /// <summary>
  /// A texture, or a part of it, drawn at coords. A sprite without a texture draws nothing.
  /// </summary>
  public class Sprite : Renderable {
    public Texture texture;
    /// <summary>
    /// Coords are the middle of the sprite instead of its upper left corner.
    /// </summary>
    public bool centered;
    public crds2 coords;
    public crds2 scale = crds2.one;
    /// <summary>
    /// Degrees, clockwise, around the origin.
    /// </summary>
    public float rotation;
    public Color color = Color.white;

    public float alpha {
      get { return color.a; }
      set { color.a = value; }
    }

    #region Part and size
    bool _has_subrect;
    IntRect _subrect;
    bool _fitted;
    crds2 _fit_size;
    bool _origin_overridden;
    crds2 _origin;

    public void fit( Rect r ){
      fit( r.x0, r.y0, r.w, r.h );
    }

    /// <summary>
    /// Places the sprite at (x, y) and stretches it to w by h, replacing scale.
    /// </summary>
    public void fit( float x, float y, float w, float h ){
      coords = new crds2( x, y );
      _fit_size = new crds2( w, h );
      _fitted = true;
    }

    /// <summary>
    /// Draws only this rect of the texture, in pixels.
    /// </summary>
    public void explicit_subrect( int x, int y, int w, int h ){
      _subrect = new IntRect( x, y, w, h );
      _has_subrect = true;
    }

    /// <summary>
    /// Draws only the texture's area of that name, from its .def; an unknown name throws.
    /// </summary>
    public void named_area( string name ){
      if (texture == null) return;
      _subrect = texture.named_area( name );
      _has_subrect = true;
    }

    /// <summary>
    /// Origin as a fraction of the size: (0.5, 0.75) puts coords halfway across, three quarters
    /// down. Wins over centered.
    /// </summary>
    public void overrideOrigin( float fx, float fy ){
      _origin = new crds2( fx, fy );
      _origin_overridden = true;
    }
    #endregion

    /// <summary>
    /// Without a subrect, the first cell of the texture's grid (the whole image for a 1x1 grid).
    /// </summary>
    internal IntRect subrect {
      get {
        if (_has_subrect) return _subrect;
        int2 d = texture.grid_sprite_dim;
        return new IntRect( 0, 0, d.x, d.y );
      }
    }

    internal crds2 origin_fraction {
      get {
        if (_origin_overridden) return _origin;
        return centered ? new crds2( 0.5f, 0.5f ) : new crds2( 0, 0 );
      }
    }

    /// <summary>
    /// The scale the subrect is drawn at: from fit when fitted, else scale.
    /// </summary>
    internal crds2 draw_scale {
      get {
        if (!_fitted) return scale;
        IntRect r = subrect;
        return new crds2( r.Width == 0 ? 0 : _fit_size.x / r.Width, r.Height == 0 ? 0 : _fit_size.y / r.Height );
      }
    }

    protected internal override void display(){
      if (texture != null) Rendering.Renderer.render_sprite( this );
    }
  }
}
