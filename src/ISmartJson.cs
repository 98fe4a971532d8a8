/// <summary>
/// Rebuilds the original T object from its smart JSON form.
/// </summary>
public interface ISmartJson<T>
{
    T BuildOriginal();
}
