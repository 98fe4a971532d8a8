/*
 * Stores the fixed starting items for each race and class pair in a static two-level dictionary,
 * keyed by race first and then class. Each public static readonly field is an instance built only
 * so that its constructor registers one pair. Together the fields cover seven races by five
 * classes, 35 pairs. GetStartingItems reads the map, and because it touches a static field, the
 * static initializers, and with them every registration, run before the lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemsByRaceAndClassRepository{
    /// <summary>
    /// This field has no initializer, so it is null when the first static instance is built; the
    /// constructor creates it on demand.
    /// </summary>
    private static Dictionary<Race, Dictionary<EntityClass, Item[]>> itemsStartingbyRaceAndClass;

    public ItemsByRaceAndClassRepository(Race characterRace, EntityClass characterClass, Item[] itemsStarting){
        if(itemsStartingbyRaceAndClass == null) itemsStartingbyRaceAndClass = new Dictionary<Race, Dictionary<EntityClass, Item[]>>();
        // Creates the inner class map the first time a race appears.
        if(!itemsStartingbyRaceAndClass.ContainsKey(characterRace))itemsStartingbyRaceAndClass.Add(characterRace, new Dictionary<EntityClass, Item[]>());
        // The first array registered for a pair wins. A later registration for the same race and
        // class is skipped silently, neither replacing the stored array nor throwing.
        if(!itemsStartingbyRaceAndClass[characterRace].ContainsKey(characterClass))itemsStartingbyRaceAndClass[characterRace].Add(characterClass, itemsStarting);
    }

    public static Item[] GetStartingItems(Race characterRace, EntityClass characterClass){
        // Returns the stored array itself, not a copy, so changes a caller makes to it stay for
        // later calls. A race or class with no registration makes the indexer throw
        // KeyNotFoundException.
        return itemsStartingbyRaceAndClass[characterRace][characterClass];
    }

    /// <summary>
    /// Warrior entries hold one or two items each. An array may repeat an item: nagaWarrior lists
    /// SteelShortSword twice, so that template appears twice in the returned array.
    /// </summary>
    public static readonly ItemsByRaceAndClassRepository humanWarrior = new ItemsByRaceAndClassRepository( Race.Human, EntityClass.Warrior, new Item[]{ItemRepository.SteelShortSword, ItemRepository.WoodenBuckler});
    public static readonly ItemsByRaceAndClassRepository dwarfWarrior = new ItemsByRaceAndClassRepository( Race.Dwarf, EntityClass.Warrior, new Item[]{ItemRepository.SteelHandAxe, ItemRepository.SteelBuckler});
    public static readonly ItemsByRaceAndClassRepository elfWarrior = new ItemsByRaceAndClassRepository( Race.Elf, EntityClass.Warrior, new Item[]{ItemRepository.MithrilSpear});
    public static readonly ItemsByRaceAndClassRepository nagaWarrior = new ItemsByRaceAndClassRepository( Race.Naga, EntityClass.Warrior, new Item[]{ItemRepository.SteelShortSword, ItemRepository.SteelShortSword});
    public static readonly ItemsByRaceAndClassRepository trollWarrior = new ItemsByRaceAndClassRepository( Race.Troll, EntityClass.Warrior, new Item[]{ItemRepository.Club, ItemRepository.WoodenBuckler});
    public static readonly ItemsByRaceAndClassRepository otwokWarrior = new ItemsByRaceAndClassRepository( Race.Otwok, EntityClass.Warrior, new Item[]{ItemRepository.SteelHalberd});
    public static readonly ItemsByRaceAndClassRepository vinscianWarrior = new ItemsByRaceAndClassRepository( Race.Vinscian, EntityClass.Warrior, new Item[]{ItemRepository.SteelScimitar});

    /// <summary>
    /// Each Archer entry pairs a bow, musket, crossbow or sling with arrows, bullets, bolts or
    /// projectiles, plus a SteelDagger. Human and vinscian archers get the same three items.
    /// </summary>
    public static readonly ItemsByRaceAndClassRepository humanArcher = new ItemsByRaceAndClassRepository( Race.Human, EntityClass.Archer, new Item[]{ItemRepository.RegularBow, ItemRepository.ArrowsSteel, ItemRepository.SteelDagger});
    public static readonly ItemsByRaceAndClassRepository dwarfArcher = new ItemsByRaceAndClassRepository( Race.Dwarf, EntityClass.Archer, new Item[]{ItemRepository.SteelMusket, ItemRepository.BulletsSteel, ItemRepository.SteelDagger});
    public static readonly ItemsByRaceAndClassRepository elfArcher = new ItemsByRaceAndClassRepository( Race.Elf, EntityClass.Archer, new Item[]{ItemRepository.LongBow, ItemRepository.ArrowsWood, ItemRepository.SteelDagger});
    public static readonly ItemsByRaceAndClassRepository nagaArcher = new ItemsByRaceAndClassRepository( Race.Naga, EntityClass.Archer, new Item[]{ItemRepository.SteelCrossbow, ItemRepository.BoltsSteel, ItemRepository.SteelDagger});
    public static readonly ItemsByRaceAndClassRepository trollArcher = new ItemsByRaceAndClassRepository( Race.Troll, EntityClass.Archer, new Item[]{ItemRepository.SteelHeavyCrossbow, ItemRepository.BoltsWood, ItemRepository.SteelDagger});
    public static readonly ItemsByRaceAndClassRepository otwokArcher = new ItemsByRaceAndClassRepository( Race.Otwok, EntityClass.Archer, new Item[]{ItemRepository.MithrilSling, ItemRepository.ProjectilesSteel, ItemRepository.SteelDagger});
    public static readonly ItemsByRaceAndClassRepository vinscianArcher = new ItemsByRaceAndClassRepository( Race.Vinscian, EntityClass.Archer, new Item[]{ItemRepository.RegularBow, ItemRepository.ArrowsSteel, ItemRepository.SteelDagger});

    /// <summary>
    /// Every Mage entry starts with WoodenStaff, and only the second item changes by race.
    /// </summary>
    public static readonly ItemsByRaceAndClassRepository humanMage = new ItemsByRaceAndClassRepository( Race.Human, EntityClass.Mage, new Item[]{ItemRepository.WoodenStaff, ItemRepository.SimpleSandals});
    public static readonly ItemsByRaceAndClassRepository dwarfMage = new ItemsByRaceAndClassRepository( Race.Dwarf, EntityClass.Mage, new Item[]{ItemRepository.WoodenStaff, ItemRepository.LeatherPants});
    public static readonly ItemsByRaceAndClassRepository elfMage = new ItemsByRaceAndClassRepository( Race.Elf, EntityClass.Mage, new Item[]{ItemRepository.WoodenStaff, ItemRepository.ClothGloves});
    public static readonly ItemsByRaceAndClassRepository nagaMage = new ItemsByRaceAndClassRepository( Race.Naga, EntityClass.Mage, new Item[]{ItemRepository.WoodenStaff, ItemRepository.LeatherBracer});
    public static readonly ItemsByRaceAndClassRepository trollMage = new ItemsByRaceAndClassRepository( Race.Troll, EntityClass.Mage, new Item[]{ItemRepository.WoodenStaff, ItemRepository.LeatherBelt});
    public static readonly ItemsByRaceAndClassRepository otwokMage = new ItemsByRaceAndClassRepository( Race.Otwok, EntityClass.Mage, new Item[]{ItemRepository.WoodenStaff, ItemRepository.Robe});
    public static readonly ItemsByRaceAndClassRepository vinscianMage = new ItemsByRaceAndClassRepository( Race.Vinscian, EntityClass.Mage, new Item[]{ItemRepository.WoodenStaff, ItemRepository.ForestHood});

    /// <summary>
    /// Assassin entries hold one or two items. The dwarf gets SteelDagger twice, and naga and troll
    /// both get two SteelShortSword.
    /// </summary>
    public static readonly ItemsByRaceAndClassRepository humanAssassin = new ItemsByRaceAndClassRepository( Race.Human, EntityClass.Assassin, new Item[]{ItemRepository.SteelDagger, ItemRepository.SteelShortSword});
    public static readonly ItemsByRaceAndClassRepository dwarfAssassin = new ItemsByRaceAndClassRepository( Race.Dwarf, EntityClass.Assassin, new Item[]{ItemRepository.SteelDagger, ItemRepository.SteelDagger});
    public static readonly ItemsByRaceAndClassRepository elfAssassin = new ItemsByRaceAndClassRepository( Race.Elf, EntityClass.Assassin, new Item[]{ItemRepository.MithrilDagger});
    public static readonly ItemsByRaceAndClassRepository nagaAssassin = new ItemsByRaceAndClassRepository( Race.Naga, EntityClass.Assassin, new Item[]{ItemRepository.SteelShortSword, ItemRepository.SteelShortSword});
    public static readonly ItemsByRaceAndClassRepository trollAssassin = new ItemsByRaceAndClassRepository( Race.Troll, EntityClass.Assassin, new Item[]{ItemRepository.SteelShortSword, ItemRepository.SteelShortSword});
    public static readonly ItemsByRaceAndClassRepository otwokAssassin = new ItemsByRaceAndClassRepository( Race.Otwok, EntityClass.Assassin, new Item[]{ItemRepository.MithrilDagger});
    public static readonly ItemsByRaceAndClassRepository vinscianAssassin = new ItemsByRaceAndClassRepository( Race.Vinscian, EntityClass.Assassin, new Item[]{ItemRepository.SteelShortSword, ItemRepository.SteelDagger});

    /// <summary>
    /// Every Druid entry starts with FursArmor and adds one race-specific item. Human and vinscian
    /// druids share SteelShortSword.
    /// </summary>
    public static readonly ItemsByRaceAndClassRepository humanDruid = new ItemsByRaceAndClassRepository( Race.Human, EntityClass.Druid, new Item[]{ ItemRepository.FursArmor, ItemRepository.SteelShortSword});
    public static readonly ItemsByRaceAndClassRepository dwarfDruid = new ItemsByRaceAndClassRepository( Race.Dwarf, EntityClass.Druid, new Item[]{ ItemRepository.FursArmor, ItemRepository.SteelHandAxe});
    public static readonly ItemsByRaceAndClassRepository elfDruid = new ItemsByRaceAndClassRepository( Race.Elf, EntityClass.Druid, new Item[]{ ItemRepository.FursArmor, ItemRepository.SteelSpear});
    public static readonly ItemsByRaceAndClassRepository nagaDruid = new ItemsByRaceAndClassRepository( Race.Naga, EntityClass.Druid, new Item[]{ ItemRepository.FursArmor, ItemRepository.SteelTrident});
    public static readonly ItemsByRaceAndClassRepository trollDruid = new ItemsByRaceAndClassRepository( Race.Troll, EntityClass.Druid, new Item[]{ ItemRepository.FursArmor, ItemRepository.Club});
    public static readonly ItemsByRaceAndClassRepository otwokDruid = new ItemsByRaceAndClassRepository( Race.Otwok, EntityClass.Druid, new Item[]{ ItemRepository.FursArmor, ItemRepository.SteelHalberd});
    public static readonly ItemsByRaceAndClassRepository vinscianDruid = new ItemsByRaceAndClassRepository( Race.Vinscian, EntityClass.Druid, new Item[]{ ItemRepository.FursArmor, ItemRepository.SteelShortSword});
}
