/// <summary>
/// Seeded random numbers: the same seed always gives the same sequence.
/// </summary>
public class ZConsistentRandom
{
    private System.Random _random;

    public ZConsistentRandom(int seed)
    {
        SetSeed(seed);
    }

    public void SetSeed(int seed)
    {
        _random = new System.Random(seed);
    }

    /// <summary>
    /// An integer from min to max, both included.
    /// </summary>
    public int Range(int min, int max)
    {
        return _random.Next(min, max + 1);
    }

    /// <summary>
    /// A number from 0 up to but not including 1.
    /// </summary>
    public float Random()
    {
        return _random.Next(1 << 24) / (float)(1 << 24);
    }
}
