/*
 * Gives the actor a random number of items. These are either copies of fixed templates or newly
 * generated items of given types, whose level follows the actor and the tile's floor. The received
 * items are stored so GetImpactDescriptions can list them by name and sprite. For that reason
 * GetImpactDescriptions must run after ApplyAndInformUI, since the array is null before the first
 * application.
 */
using SmartLocalization;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExplorableItemCache : BaseExplorable
{
    /// <summary>
    /// Only one of itemTemplates and itemTypes is set, depending on the constructor; a null
    /// itemTemplates selects the generated-item branch.
    /// </summary>
    private Item[] itemTemplates;
    private ItemType[] itemTypes;
    private Item[] actualItemsRecieved;
    private int minAmount;
    private int maxAmount;
    private int itemsAmount;

	public ExplorableItemCache(int id, float averageAmountInAnyGivenTile, Item[] itemTemplates) : base(id, averageAmountInAnyGivenTile)
    {
        this.itemTemplates = itemTemplates;
        minAmount = 1;
        maxAmount = 1;
    }

    public ExplorableItemCache(int id, float averageAmountInAnyGivenTile, ItemType[] itemTypes) : base(id, averageAmountInAnyGivenTile)
    {
        this.itemTypes = itemTypes;
        minAmount = 1;
        maxAmount = 1;
    }

    public ExplorableItemCache SetAmounts(int minAmount, int maxAmount)
    {
        this.minAmount = minAmount;
        this.maxAmount = maxAmount;
        return this;
    }

    public override void ApplyAndInformUI(Tile wmTile, Player actor)
    {
        // Unity's integer Range excludes its upper bound, so the +1 makes the count inclusive: the
        // default 1..1 always yields one item.
        itemsAmount = UnityEngine.Random.Range(minAmount, maxAmount + 1);

        int i = 0;
        actualItemsRecieved = new Item[itemsAmount];
        if (itemTemplates == null)
        {
            // The level starts at the actor's level but never below 10, then shifts by floor: a
            // level-7 actor in woods gets 10 - 2 = 8, and a level-15 actor in jungle gets 19.
            // Hills and unlisted floors leave it unchanged, as does a null or non-world-map tile.
            int itemLevel = Mathf.Max(10, actor.level); // Level 1 was reported a bit boring
            if (wmTile != null && wmTile is WorldMapTile)
            {
                WorldMapTile tile = (wmTile as WorldMapTile);
                switch (tile.tileFloor.floorConfigId)
                {
                    case FloorConfiguration.Id.Flat:
                        itemLevel -= 4;
                        break;
                    case FloorConfiguration.Id.Woods:
                        itemLevel -= 2;
                        break;
                    case FloorConfiguration.Id.Hills:
                        break;
                    case FloorConfiguration.Id.WMDesert:
                    case FloorConfiguration.Id.WMSnowy:
                    case FloorConfiguration.Id.WMFungal:
                    case FloorConfiguration.Id.WMFungalForest:
                        itemLevel += 2;
                        break;
                    case FloorConfiguration.Id.WMJungle:
                    case FloorConfiguration.Id.WMSnowyWoods:
                        itemLevel += 4;
                        break;
                }
            }
            for (; i < itemsAmount; i++)
            {
                Item itemToAdd = GameManager.instance.ig.CreateNewItem(itemLevel, itemLevel, 0.3f, new List<ItemType>(itemTypes), 1);
                if (itemToAdd is Coins)
                {
                    (itemToAdd as Coins).GetGoldValue(itemLevel);
                }
                actualItemsRecieved[i] = itemToAdd;
            }
        } else
        {
            for (; i < itemsAmount; i++)
            {
                // Each slot picks a template independently and uniformly, so the same template can
                // appear more than once.
                actualItemsRecieved[i] = GameManager.instance.ig.CreateNewCopy(itemTemplates[UnityEngine.Random.Range(0, itemTemplates.Length)]);
            }
        }

        foreach (Item itemRecieved in actualItemsRecieved)
        {
            actor.AddItemToEntity(itemRecieved);
        }

        GameManager.instance.uiHandler.InformWorldMapEvent(this, actor);
        // The backpack message follows the UI event for every cache, whatever the item count.
        actor.uiDynamicWorldTextGroup.GenericInform(TranslateUtils.I18N_BACKPACK_FEELS_HEAVIER);
    }

    public override List<ImpactDescription> GetImpactDescriptions()
    {
        List<ImpactDescription> impactDescriptions = new List<ImpactDescription>();

        foreach (Item itemRecieved in actualItemsRecieved)
        {
            string description = itemRecieved.GetTranslatedName();
            ImpactDescription itemImpact = new ImpactDescription(itemRecieved.GetSprite(), description);
            impactDescriptions.Add(itemImpact);
        }

        return impactDescriptions;
    }
}
