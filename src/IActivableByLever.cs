/// <summary>
/// Receives a lever's tile and whether that lever's state is now active.
/// </summary>
public interface IActivableByLever
{
    void LeverWasActivated(Tile leverLocation, bool leverStateIsActive);
}
