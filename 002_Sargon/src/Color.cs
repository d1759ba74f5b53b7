namespace Sargon {
  /// <summary>
  /// Channels are floats from 0 to 1.
  /// </summary>
  public struct Color {
    public float r, g, b, a;

    public Color( float r, float g, float b, float a ){
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    public static readonly Color white = new Color( 1, 1, 1, 1 );

    public static Color grey( float v, float a ){
      return new Color( v, v, v, a );
    }

    /// <summary>
    /// From 0xAARRGGBB, e.g. 0xFF404040 is an opaque dark grey.
    /// </summary>
    public static explicit operator Color( uint argb ){
      return new Color( ((argb >> 16) & 0xFF) / 255f, ((argb >> 8) & 0xFF) / 255f, (argb & 0xFF) / 255f, (argb >> 24) / 255f );
    }
  }

  static class Utility {
    /// <summary>
    /// Channels outside 0..1 are clamped.
    /// </summary>
    internal static SFML.Graphics.Color to_sfml_color( Color c ){
      return new SFML.Graphics.Color( to_byte( c.r ), to_byte( c.g ), to_byte( c.b ), to_byte( c.a ) );
    }

    static byte to_byte( float f ){
      return (byte)(Ur.Maths.choke( f, 0f, 1f ) * 255f + 0.5f);
    }
  }
}
