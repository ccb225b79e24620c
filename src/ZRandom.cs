/*
 * Wraps one shared System.Random. NextRandom(min, max) includes min and excludes max, and
 * NextDouble returns values in [0, 1).
 */
using System ;
using UnityEngine ;

public static class ZRandom
{
    public static int NextRandom()
    {
        return _random.Next();
    }

    public static int NextRandom(int max)
    {
        return _random.Next(max);
    }
    
    public static int NextRandom(int min, int max)
    {
        return _random.Next(min, max);
    }
    
    public static double NextDouble()
    {
        return _random.NextDouble();
    }
    
    private static System.Random _random = new System.Random();
}
