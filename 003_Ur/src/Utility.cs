/*
 * Picks a random element or shuffles an array in place, taking indices from QuickRnd.range with
 * both ends included; Debug.Log prints a line to the console.
 */
using System;

namespace Ur {
  public static class Utility {
    public static T GetRandom<T>( T[] items ){
      return items[Random.QuickRnd.range( 0, items.Length - 1 )];
    }

    /// <summary>
    /// Reorders the array in place.
    /// </summary>
    public static void Shuffle<T>( T[] items ){
      for (int i = items.Length - 1; i > 0; i--) {
        int j = Random.QuickRnd.range( 0, i );
        T t = items[i]; items[i] = items[j]; items[j] = t;
      }
    }
  }

  public static class Debug {
    public static void Log( string s ){
      Console.WriteLine( s );
    }
  }
}
