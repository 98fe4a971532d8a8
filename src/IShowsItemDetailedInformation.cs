/// <summary>
/// Fills the given detailed item information UI with this item's details.
/// </summary>
public interface IShowsItemDetailedInformation
{
    void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation);
}
