namespace Ur.Random {
  public static class QuickRnd {
    static readonly System.Random rnd = new System.Random();

    /// <summary>
    /// 0 to 99.
    /// </summary>
    public static int d100 { get { return rnd.Next( 100 ); } }

    /// <summary>
    /// Both ends included.
    /// </summary>
    public static int range( int lo, int hi ){
      return rnd.Next( lo, hi + 1 );
    }
  }
}
