namespace Ur {
  /// <summary>
  /// An axis-aligned rectangle: upper left corner (x0, y0), width and height.
  /// </summary>
  public struct Rect {
    public float x0, y0, w, h;

    public Rect( float x, float y, float w, float h ){
      x0 = x;
      y0 = y;
      this.w = w;
      this.h = h;
    }

    /// <summary>
    /// A positive margin widens the rect on every side.
    /// </summary>
    public bool contains( crds2 p, float margin ){
      return p.x >= x0 - margin && p.x <= x0 + w + margin && p.y >= y0 - margin && p.y <= y0 + h + margin;
    }

    public Rect move( float dx, float dy ){
      return new Rect( x0 + dx, y0 + dy, w, h );
    }

    public Rect scaleFromCenter( float f ){
      return new Rect( x0 + w * (1 - f) / 2, y0 + h * (1 - f) / 2, w * f, h * f );
    }

    public crds2 center(){
      return new crds2( x0 + w / 2, y0 + h / 2 );
    }
  }
}
