/*
 * Shuffles any IList in place with a Fisher–Yates pass that draws its indices from Unity's random
 * generator.
 */
using System.Collections.Generic;

public static class CollectionUtils
{
    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            int k = UnityEngine.Random.Range(0, n);
            n--;
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
