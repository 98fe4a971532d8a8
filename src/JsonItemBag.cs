using System.Collections.Generic;

/// <summary>
/// Json item bag.
/// It contains the items within.
/// </summary>
public class JsonItemBag
{
    /// <summary>
    /// The items are stored as ISmartJson wrappers, so subtypes can be restored.
    /// </summary>
    public List<ISmartJson<Item>> items;
}
