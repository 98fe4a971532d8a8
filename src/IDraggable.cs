/// <summary>
/// Marks what can be dragged in the UI: items, spells and talents.
/// </summary>
public interface IDraggable
{
}
