/// <summary>
/// Converts an object to and from a JSON type T: fills itself from one or produces one.
/// </summary>
public interface IJsonSerializable<T>
{
    void FillFromJson(T obj);

    T GetJson();
}
