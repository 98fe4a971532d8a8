using System;
/// <summary>
/// Given the acting entity, returns a callback that takes a tile and an integer, for behavior on
/// death.
/// </summary>
public interface IActivateOnDeath
{
    Action<Tile, int> Activate(Entity actor);
}
