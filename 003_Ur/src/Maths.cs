using System;

namespace Ur {
  /// <summary>
  /// Angles are in degrees.
  /// </summary>
  public static class Maths {
    const float DEG = (float)(Math.PI / 180);

    public static bool approximately( float a, float b ){
      return Math.Abs( a - b ) < 1e-5f;
    }

    /// <summary>
    /// Rounds toward minus infinity: -0.5 gives -1.
    /// </summary>
    public static int floor( float f ){
      return (int)Math.Floor( f );
    }

    public static int myfloor( float f ){
      return floor( f );
    }

    public static float choke( float v, float lo, float hi ){
      return v < lo ? lo : (v > hi ? hi : v);
    }

    public static int choke( int v, int lo, int hi ){
      return v < lo ? lo : (v > hi ? hi : v);
    }

    /// <summary>
    /// The angle of the vector (x, y) from the x axis.
    /// </summary>
    public static float get_angle( float x, float y ){
      return (float)Math.Atan2( y, x ) / DEG;
    }

    public static int sgn( int v ){
      return Math.Sign( v );
    }

    public static float abs( float f ){
      return Math.Abs( f );
    }

    public static float cos( float deg ){ return (float)Math.Cos( deg * DEG ); }
    public static float sin( float deg ){ return (float)Math.Sin( deg * DEG ); }
    public static float tan( float deg ){ return (float)Math.Tan( deg * DEG ); }
  }
}
