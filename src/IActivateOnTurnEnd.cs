/// <summary>
/// Hook that runs with the acting entity when a turn ends.
/// </summary>
public interface IActivateOnTurnEnd
{
    void Activate(Entity actor);
}
