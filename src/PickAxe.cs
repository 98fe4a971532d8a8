/*
 * Implements a digging tool that clears an obstruction on an adjacent tile. UseItem loads usage
 * sounds through Tool.PreUsageSetUp, plays one at the target, and then checks adjacency and
 * obstruction. A successful dig may break the pickaxe, which unequips it and removes it from the
 * user. CanUse and GetMinMaxUseRange express the same fixed range of one tile.
 */
using UnityEngine;

public class PickAxe : Tool, NeedsTargetItem
{

    /// <summary>
    /// Action cost returned only when something was actually dug.
    /// </summary>
    private static readonly int BASE_USE_COST = 4000;
    private static readonly string I18N_PICKAXE_BROKE = "pickaxe.broke";
    private static readonly string I18N_PICKAXE_NOTHING_TO_DIG = "pickaxe.nothing.there";
    private static readonly string I18N_PICKAXE_TOO_FAR_AWAY = "pickaxe.too.far";

	public class JsonPickAxe : Item.JsonItem{
		public float chanceToBreakOnUse;

		public JsonPickAxe(PickAxe pickaxe) : base(pickaxe){
			if (pickaxe != null) {
				this.chanceToBreakOnUse = pickaxe.chanceToBreakOnUse;
			}
		}

		public override Item BuildOriginal(){
			PickAxe item = new PickAxe(this);
			return item;
		}
	}

    private float chanceToBreakOnUse;

    public PickAxe(int itemTemplateId,string i18nKey, string name) : base(itemTemplateId, i18nKey, name){
        // Default of 0.18: a Random.value below it breaks the pickaxe, so about 18 in 100 digs
        // break it.
        chanceToBreakOnUse = .18f;
    }

	public PickAxe(JsonPickAxe jsonPickAxe) : base(jsonPickAxe){
		this.chanceToBreakOnUse = jsonPickAxe.chanceToBreakOnUse;
	}

	public PickAxe(){
		
	}

    public override ActionResult UseItem(Entity author, Tile from, Tile target)
    {
        PreUsageSetUp();
        if (target != null)
        {
            // The sound plays before the range check, so an out-of-range attempt is still heard.
            if (usageSounds != null && usageSounds.Length > 0)
            {
                GameManager.instance.audioManager.PlayRandomSFXAt(usageSounds, target, 1f);
            }

            if (Tile.AreNeighbours(from, target))
            {
                if (target.HasObstruction())
                {
                    target.RemoveObstructionByCharacter(author);
                    if (Random.value < chanceToBreakOnUse)
                    {
                        author.uiDynamicWorldTextGroup.GenericInform(I18N_PICKAXE_BROKE);
                        // Unequips the tool slot first and then removes the pickaxe from the
                        // author's items.
                        author.currentlyEquiped.UnEquip(BodyPart.Tool);
                        author.RemoveItem(this);
                    }
                    // A dig costs BASE_USE_COST whether or not the pickaxe broke.
                    return new ActionResult(true, BASE_USE_COST, ActionType.UseTool);
                }
                else
                {
                    author.uiDynamicWorldTextGroup.GenericInform(I18N_PICKAXE_NOTHING_TO_DIG);
                    // Counts as a success but with cost -1, unlike the out-of-range case, which
                    // reports failure.
                    return new ActionResult(true, -1, ActionType.UseTool); ;
                }

            }
            else
            {
                author.uiDynamicWorldTextGroup.GenericInform(I18N_PICKAXE_TOO_FAR_AWAY);
                return new ActionResult(false, -1, ActionType.UseTool);
            }
        }
        else
        {
            return new ActionResult(false, -1, ActionType.UseTool);
        }
    }

    public override bool CanUse(Entity author, Tile from, Tile target)
    {
        // Applies the same adjacency and obstruction test as UseItem, without playing sounds or
        // changing anything.
        if (Tile.AreNeighbours(from, target) && target.HasObstruction())
        {
            return true;
        }
        return false;
    }
    public Range GetMinMaxUseRange()
    {
        return Range.Create(1, 1);
    }

	public override ISmartJson<Item> GetJson(){
		JsonPickAxe jsonWand = new JsonPickAxe (this);
		return jsonWand;
	}

	public override void CopyInto(Item recipient)
	{
		PickAxe tde = recipient as PickAxe;
		if (tde == null){
			throw new System.ArgumentException("target is not a PickAxe");
		}
		tde.chanceToBreakOnUse = chanceToBreakOnUse;

		base.CopyInto (tde);
	}

	public override Item Clone()
	{
		return Item.DeepCopy<PickAxe>(this);
	}

	public override string GetTranslatedName()
	{
		return AddEnchantedInitialIfNeeded( GetItemNameOnly() );
	}

	public override string GetToolTip()
	{
		string toolTip = GetTranslatedName() + "\n\n" + GetTranslatedDescription();
		return toolTip;
	}
}
