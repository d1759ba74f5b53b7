/*
 * Picks count random elements by shuffling the array in place and copying the first count; returns
 * the same array when count reaches its length.
 */
using System.Collections.Generic;
using System.Linq;
using Pixels.Logic;
using Ur;

namespace Pixels {
    public static class Utils {
        public static T[] randomSubset<T>(this T[] sourceArray, int count) {
            if (count >= sourceArray.Length) return sourceArray;
            Utility.Shuffle(sourceArray);
            var output = new List<T>();
            for (int i = 0; i < count; i++) output.Add(sourceArray[i]);
            return output.ToArray();
        }
    }
}
