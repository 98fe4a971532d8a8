/// <summary>
/// Returns a smart JSON wrapper over type T for serialization.
/// </summary>
public interface IJsonSmartSerializable<T>
{
    ISmartJson<T> GetJson();
}
