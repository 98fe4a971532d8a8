/// <summary>
/// Exposes a parameterless CallOnTick hook for updates driven by game ticks.
/// </summary>
public interface ICallOnGameTick
{
    void CallOnTick();
}
