/*
 * Quest reward that adds a number of copies of one item to the player's inventory and then shows a
 * short notice. The item is either a given template or, if none is given, one generated from the
 * player's level and the current floor's reward modifier, falling back to gold coins. Instantiate
 * fixes that generated item into the copy, so granting one quest instance gives one chosen item.
 */
using UnityEngine;

public class GiveItemQuestReward : BaseQuestReward
{
    private Item itemTemplate;
    private int amount;
    private int itemBaseLevel;

    private string i18nRewardMessage = "quest.reward.item";

    private string i18nRewardTitle = "quest.reward.item.title";

    public GiveItemQuestReward(Item itemTemplate, int amount, int itemBaseLevel)
	{
		this.itemTemplate = itemTemplate;
		this.amount = amount;
	    this.itemBaseLevel = itemBaseLevel;
	}

    public GiveItemQuestReward WithSpecificCompletitionMessage(string i18nRewardTitle, string i18nRewardMessage)
    {
	    this.i18nRewardMessage = i18nRewardMessage;
	    this.i18nRewardTitle = i18nRewardTitle;
	    return this;
    }

	private Item GenerateItem()
	{
		Item generatedItem = null;
		// Example: a base level of 5, player level 10 and a modifier of 1 give 5 + 10 × 0.8 × 1 =
		// 13.
		int itemItemLevel = Mathf.RoundToInt(this.itemBaseLevel + GameManager.instance.player.level * .8f * FloorConfiguration.GetById(GameManager.instance.player.tile.tileFloor.floorConfigId).GetExplorationRewardsModifier()) ;
		// Unity's integer Random.Range excludes its upper bound, so a level of 13 yields levels
		// from 11 to 14, each clamped to at least 0.
		generatedItem = GameManager.instance.ig.CreateNewItem(Mathf.Max(0,Random.Range(itemItemLevel - 2 , itemItemLevel + 2)), Mathf.Max(0, Random.Range(itemItemLevel -2, itemItemLevel + 2)), 0.3f, 1);

		if (generatedItem == null)
		{
			generatedItem = ItemRepository.GoldCoins.Clone();
		}

		// Coins get a gold value of 15 to 74 times the player level.
		if (generatedItem is Coins)
		{
			(generatedItem as Coins).SetGoldValue(Random.Range(15, 75) * GameManager.instance.player.level);
		}
		return generatedItem;
	}

    public void SetItemBaseLevel(int itemBaseLevel)
    {
	    this.itemBaseLevel = itemBaseLevel;
	}

	public override void GiveReward(Player entity)
	{
		int remaining = 0;

		Item item = itemTemplate;
		if (itemTemplate == null)
		{
			item = GenerateItem();
		}

		// The post-increment makes the loop run exactly amount times: for an amount of 3 it adds
		// copies at remaining 0, 1 and 2. Zero or less adds none.
		while (remaining++ < amount)
		{
			entity.AddItemToEntity(GameManager.instance.ig.CreateNewCopy(item));
		}

		entity.uiDynamicWorldTextGroup.GenericInform(TranslateUtils.I18N_BACKPACK_FEELS_HEAVIER);
	}

	public override string GetRewardMessage(Player entity)
	{
		return SmartLocalization.LanguageManager.Instance.GetTextValue(this.i18nRewardMessage);
	}

	public override string GetRewardTitle(Player entity)
	{
		return SmartLocalization.LanguageManager.Instance.GetTextValue(this.i18nRewardTitle);
	}

	public override BaseQuestReward Instantiate()
	{
		Item newItem = this.itemTemplate;
		if (this.itemTemplate == null)
		{
			newItem = GenerateItem();
		}

		BaseQuestReward cloned = new GiveItemQuestReward(newItem, amount, itemBaseLevel);
		cloned.rewardId = rewardId;
		return cloned;
	}

	/// <summary>
	/// Returns the template as stored, which is null on a reward built without one until
	/// Instantiate generates an item for its copy.
	/// </summary>
	public Item GetItemRewarded(out int amount)
	{
		amount = this.amount;
		return itemTemplate;
	}
}
