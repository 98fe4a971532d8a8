/*
 * Abstract base for equippable tools. Subclasses implement UseItem and CanUse and call
 * PreUsageSetUp, which loads usageSounds on demand from a folder named after resourceName.
 */
using UnityEngine;

public abstract class Tool : Item, IDraggable
{
    private static readonly string BASE_TOOL_USAGE_SOUNDS = "Audio/FX/Other/Tools/";
    protected AudioClip[] usageSounds;

    public abstract ActionResult UseItem(Entity author, Tile from, Tile target);
    public abstract bool CanUse(Entity author, Tile from, Tile target);

    public Tool()
    {

    }

    public Tool(JsonItem tool) : base(tool)
    {

    }

    public Tool(int itemTemplateId, string i18nKey, string name) : base(itemTemplateId, i18nKey, ItemType.Tool, name)
    {

    }

	public override bool IsEquipable()
	{
		return true;
	}

    protected void PreUsageSetUp()
    {
        if(usageSounds==null)
        {
            // Loaded once per instance; later calls reuse the cached array.
            usageSounds = Resources.LoadAll<AudioClip>(BASE_TOOL_USAGE_SOUNDS + resourceName);
        }
    }
}
