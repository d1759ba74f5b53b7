namespace Ur {
  /// <summary>
  /// A matrix of rows by cols floats.
  /// </summary>
  public class NMatrix {
    readonly int rows, cols;
    readonly float[] v;

    public NMatrix( int rows, int cols ){
      this.rows = rows;
      this.cols = cols;
      v = new float[rows * cols];
    }

    float this[int r, int c] {
      get { return v[r * cols + c]; }
      set { v[r * cols + c] = value; }
    }

    /// <summary>
    /// Values are given row by row.
    /// </summary>
    public void setup( float[] values ){
      values.CopyTo( v, 0 );
    }

    public static NMatrix operator *( NMatrix a, NMatrix b ){
      var m = new NMatrix( a.rows, b.cols );
      for (int r = 0; r < a.rows; r++)
        for (int c = 0; c < b.cols; c++)
          for (int k = 0; k < a.cols; k++) m[r, c] += a[r, k] * b[k, c];
      return m;
    }

    /// <summary>
    /// Multiplies the upper left 3x3 block with the column vector p.
    /// </summary>
    public static crds3 operator *( NMatrix a, crds3 p ){
      return new crds3(
        a[0, 0] * p.x + a[0, 1] * p.y + a[0, 2] * p.z,
        a[1, 0] * p.x + a[1, 1] * p.y + a[1, 2] * p.z,
        a[2, 0] * p.x + a[2, 1] * p.y + a[2, 2] * p.z );
    }

    /// <summary>
    /// Inverse of the upper left 3x3 block, by the adjugate over the determinant.
    /// </summary>
    public NMatrix inverse3x3(){
      float a = this[0, 0], b = this[0, 1], c = this[0, 2];
      float d = this[1, 0], e = this[1, 1], f = this[1, 2];
      float g = this[2, 0], h = this[2, 1], i = this[2, 2];
      float det = a * (e * i - f * h) - b * (d * i - f * g) + c * (d * h - e * g);
      var m = new NMatrix( 3, 3 );
      m.setup( new float[] {
        (e * i - f * h) / det, (c * h - b * i) / det, (b * f - c * e) / det,
        (f * g - d * i) / det, (a * i - c * g) / det, (c * d - a * f) / det,
        (d * h - e * g) / det, (b * g - a * h) / det, (a * e - b * d) / det } );
      return m;
    }
  }
}
