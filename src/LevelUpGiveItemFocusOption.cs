/*
 * Level-up option that grants copies of an item template. The copies are created once, in the
 * constructor, at the dungeon danger level of whatever level is current at that moment.
 */
using SmartLocalization;
using System.Collections.Generic;

public class LevelUpGiveItemFocusOption : LvLUpContemplation
{

    private List<Item> items;

    public LevelUpGiveItemFocusOption(Id id, int level, Item itemTemplate, int quantity, int classChanceWeight, EntityClass.Id entityClass) : base(id, level, classChanceWeight, entityClass)
    {
        this.items = new List<Item>();
        // Creates quantity copies. At least one is needed, because GetPerkText reads items[0].
        while (quantity-- > 0)
        {
            this.items.Add(GameManager.instance.ig.CreateNewItemFromTemplate(itemTemplate, GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo().dungeonDangerLevel));
        }
    }

    public override string GetPerkText()
    { 
        int amount = items.Count;
        // Coins show only their translated bonus text. Other items show their name and a count
        // line such as "\nx 3".
        return items[0].itemType != ItemType.Coins ? ( items[0].GetTranslatedName() + "\nx " + amount) : LanguageManager.Instance.GetTextValue(I18N_BONUS_PREFIX + id.ToString());
    }

    public override void ApplyTo(Entity entity)
    {
        // Hands over the same Item instances that the constructor created.
        foreach (Item item in items)
        {
            entity.AddItemToEntity(item);
        }

        // Only the player gets the floating backpack message.
        if (entity is Player)
        {
            entity.uiDynamicWorldTextGroup.GenericInform(TranslateUtils.I18N_BACKPACK_FEELS_HEAVIER);
        }
    }

    public override void UpdateStatScreen(UILevelUpStatsScreen uiLevelUpStatsScreen, Attributes baseAttributesIncrease, int baseHPIncrease, int baseManaIncrease)
    {
        uiLevelUpStatsScreen.UpdateStatValues(baseAttributesIncrease, baseHPIncrease, baseManaIncrease);
    }
}
