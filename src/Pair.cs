/// <summary>
/// Two values of one type T, kept in public fields.
/// </summary>
public class Pair<T>
{
    public T firstValue;
    public T secondValue;

    public Pair(T firstValue, T secondValue)
    {
        this.firstValue = firstValue;
        this.secondValue = secondValue;
    }
}
