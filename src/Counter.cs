/// <summary>
/// A keyed count; Entity keeps one per key and counts how often it was added.
/// </summary>
public class Counter
{
    public string key;
    public int count;

    public Counter(string key)
    {
        this.key = key;
    }
}
