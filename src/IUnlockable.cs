/// <summary>
/// Lock contract: key type, locking, unlocking, state checks, a translated name and a difficulty
/// level.
/// </summary>
public interface IUnlockable
{
    Key.KeyType GetKeyType();
    void UnLock(Entity actor);
    void Lock(Entity actor);
    bool IsLocked();
    bool CanBeUnlocked();
    string GetTranslatedName();
    int GetDificultyLevel();
}
