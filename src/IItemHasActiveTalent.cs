/// <summary>
/// Usable, draggable item with a tooltip that exposes an active talent.
/// </summary>
public interface IItemHasActiveTalent : IUsable, IDraggable, IHasTooltip
{
    ActiveTalent GetTalent();
}
