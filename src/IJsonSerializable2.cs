/// <summary>
/// Fills itself from a JSON object of type T, or writes its state into a given one.
/// </summary>
public interface IJsonSerializable2<T>
{
    void FillFromJson(T json);

    void FillJson(T json);
}
