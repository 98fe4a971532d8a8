/// <summary>
/// Reports whether an item belongs to a set and gives that set's description.
/// </summary>
public interface ICanBeSet
{
    ItemSetDescription GetItemSetDescription();
    bool IsItemSet();
}
