/// <summary>
/// Item used from one tile on a target tile, with a minimum and maximum use range.
/// </summary>
public interface NeedsTargetItem
{
    ActionResult UseItem(Entity author, Tile from, Tile target);
    Range GetMinMaxUseRange();
}
