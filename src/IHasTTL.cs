/// <summary>
/// Decreases a time to live, optionally for an owner, returning a bool, and gives an I18N key for
/// when it ends.
/// </summary>
public interface IHasTTL
{
    bool DecreaseTTL(Entity owner = null);
    string I18NKeyWhenEnd();
}
