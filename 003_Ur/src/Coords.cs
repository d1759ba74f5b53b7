using System;

namespace Ur {
  /// <summary>
  /// A point or a vector in two dimensions.
  /// </summary>
  public struct crds2 {
    public float x, y;

    public crds2( float x, float y ){
      this.x = x;
      this.y = y;
    }

    public static readonly crds2 one = new crds2( 1, 1 );

    public float lenght { get { return (float)Math.Sqrt( x * x + y * y ); } }

    public float dist_squared( crds2 b ){
      float dx = b.x - x, dy = b.y - y;
      return dx * dx + dy * dy;
    }

    /// <summary>
    /// t = 0 gives this point, t = 1 gives b.
    /// </summary>
    public crds2 lerp( crds2 b, float t ){
      return this + (b - this) * t;
    }

    public static crds2 operator +( crds2 a, crds2 b ){ return new crds2( a.x + b.x, a.y + b.y ); }
    public static crds2 operator -( crds2 a, crds2 b ){ return new crds2( a.x - b.x, a.y - b.y ); }
    public static crds2 operator *( crds2 a, float f ){ return new crds2( a.x * f, a.y * f ); }
  }

  /// <summary>
  /// A point or a vector in three dimensions.
  /// </summary>
  public struct crds3 {
    public float x, y, z;

    public crds3( float x, float y, float z ){
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static readonly crds3 zero = new crds3( 0, 0, 0 );

    public void set( float x, float y, float z ){
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public float dist_squared( crds3 b ){
      float dx = b.x - x, dy = b.y - y, dz = b.z - z;
      return dx * dx + dy * dy + dz * dz;
    }

    /// <summary>
    /// Scales this vector to length 1; a zero vector stays as it is.
    /// </summary>
    public void normalize(){
      float l = (float)Math.Sqrt( x * x + y * y + z * z );
      if (l == 0) return;
      x /= l; y /= l; z /= l;
    }

    public static crds3 operator +( crds3 a, crds3 b ){ return new crds3( a.x + b.x, a.y + b.y, a.z + b.z ); }
    public static crds3 operator -( crds3 a, crds3 b ){ return new crds3( a.x - b.x, a.y - b.y, a.z - b.z ); }
    public static crds3 operator *( crds3 a, float f ){ return new crds3( a.x * f, a.y * f, a.z * f ); }
  }

  public struct int2 {
    public int x, y;

    public int2( int x, int y ){
      this.x = x;
      this.y = y;
    }

    public void set( int x, int y ){
      this.x = x;
      this.y = y;
    }
  }
}
