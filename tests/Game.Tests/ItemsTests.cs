/*
 * Exercises items two ways. ItemsTests starts the game host as a separate process through
 * HostSession, sends it the commands a player would, and asserts on the text it prints, on Status
 * and on Sight, pulling numbers out with small regex helpers. EditorGame and TownGame build the
 * starting situation: a fresh data folder, a new character, the tutorial closed, and items laid on
 * the player's tile through the debug console. TownAssets edits the town level once, on first use,
 * and every TownGame run shares the result. ItemCatalogueTests instead calls the item repositories
 * in-process and checks them against the English language file.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Inventory and equipment, through the start as a person plays it: items on the floor, the pick-up window, the
/// inventory's detail buttons, the character sheet, the debug console (with --editor) to lay items on the tile.
/// </summary>
public class ItemsTests
{
    /// <summary>A new Challenge game with the debug console: the tutorial closed, items created on the player's tile.</summary>
    static HostSession EditorGame(params string[] itemKeys)
    {
        // A null folder gives each game a fresh data folder. "--editor" enables the debug console
        // that the create commands below go through.
        var game = new HostSession(null, "--editor");
        // With the defaults this is a Human Warrior named Tester in the Challenge campaign, which
        // is why the assertions look for "log: Tester:".
        game.NewGame();
        // Closes the tutorial window so the console and the move commands that follow reach the
        // game.
        game.Send("click Close");
        // With no keys the console is never opened. Otherwise it is toggled open, sent one create
        // command per key, and toggled shut, all in one Send.
        if (itemKeys.Length > 0)
            game.Send("Console\n" + string.Join("\n", itemKeys.Select(k => "type Command create " + k)) + "\nConsole");
        return game;
    }

    /// <summary>The move action that steps from the player's tile onto a neighbouring one (up is y + 1).</summary>
    static string Step((int x, int y) from, (int x, int y) to) =>
        "Move" + (to.y > from.y ? "Up" : to.y < from.y ? "Down" : "") + (to.x > from.x ? "Right" : to.x < from.x ? "Left" : "");

    /// <summary>A figure of the character sheet, the line after its label.</summary>
    static float Sheet(string sheet, string label) =>
        float.Parse(Regex.Match(sheet, Regex.Escape(label) + @"\n  (-?[0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

    /// <summary>An item's name as a window shows it: a weapon's may go on with its rolled bonuses, e.g. "Steel dagger ( 0, +1) {E}".</summary>
    static string Shown(string output, string name) => Regex.Match(output, "  (" + Regex.Escape(name) + @"[^\n]*)\n").Groups[1].Value;

    /// <summary>
    /// Keeps the Sight entries whose text ends in the player's " x,y". The leading space stops tile
    /// 6,3 from also matching 16,3. On tile 6,3, "npc Merchant 5,4; Apple 6,3" gives "Apple 6,3",
    /// and a bare tile gives "".
    /// </summary>
    static string OnTile(HostSession game) => string.Join("; ", game.Sight.Split("; ").Where(s => s.EndsWith(" " + game.Tile.x + "," + game.Tile.y)));

    [Fact]
    public void ANewCharacterFindsItsClassAndRaceGearBesideItAndPicksItUp()
    {
        using var game = new HostSession();
        // A Dwarf Archer's starting gear is expected on the floor in view, not in the pack.
        game.NewGame(race: "Dwarf", characterClass: "Archer");
        foreach (string gear in new[] { "Steel musket", "Steel dagger", "100 Steel bullets" }) Assert.Contains(gear, game.Sight);
        (int x, int y) musket = game.Seen("Steel musket")[0];
        // Step builds a single move, so this works only if the musket lies on a neighbouring tile.
        // The next line confirms the player arrived.
        game.Send(Step(game.Tile, musket));
        Assert.Equal(musket, game.Tile);
        Assert.Contains("log: Tester: Steel musket", game.Send("PickItem"));
        Assert.DoesNotContain("Steel musket", game.Sight);
        string inventory = game.Send("ViewInventory");
        // Inventory rows are indented two spaces and end the line, so matching both ends checks
        // the exact name.
        foreach (string item in new[] { "Steel musket", "Minor health potion", "Rations" }) Assert.Contains("  " + item + "\n", inventory);
    }

    [Fact]
    public void ThePickUpWindowTakesTheChosenItemOfAPileOrAllOfIt()
    {
        using var game = EditorGame("Item.Apple", "Item.SteelDagger", "Item.MinorManaPotion");
        // Opens the pick-up window on the pile of three created items.
        string window = game.Send("PickUpDetails");

        Assert.Contains("[UIPickUpWindow]", window);
        foreach (string item in new[] { "Apple", "Steel dagger", "Minor mana potion" }) Assert.Contains("  " + item, window);
        // Weapon names carry rolled bonuses, so the exact row text is taken from the window before
        // it can be clicked.
        game.Send("click " + Shown(window, "Steel dagger") + "\nclick Pick up selected");
        // With items still on the tile, the window stays open after one is taken.
        Assert.Contains("state PickUpDetails", game.Status);
        Assert.DoesNotContain("Steel dagger", OnTile(game));
        Assert.Contains("Apple", OnTile(game));
        // Taking everything closes the window, and the tile is left empty.
        game.Send("click Pick up all");
        Assert.Contains("state InGame", game.Status);
        Assert.Equal("", OnTile(game));
        string inventory = game.Send("ViewInventory");
        foreach (string item in new[] { "Apple", "Steel dagger", "Minor mana potion" }) Assert.Contains("  " + item, inventory);
    }

    [Fact]
    public void EquippingWeaponShieldAndHelmetChangesTheStatsAndDraggingOffUnequips()
    {
        using var game = EditorGame("Item.SteelLongSword", "Item.WoodenKiteShield", "Item.ShadowsteelHelmet");
        game.Send("PickUpDetails\nclick Pick up all");
        // The stats before any equipment, kept as the baseline for the comparisons below.
        string before = game.Send("ViewCharacterInfo");
        string inventory = game.Send("ViewInventory");
        // Each row is clicked by its full shown name, then equipped from the detail buttons.
        foreach (string item in new[] { "Steel long sword", "Wooden kite shield", "Shadowsteel helmet" })
            game.Send("click " + Shown(inventory, item) + "\nclick Equip");
        string after = game.Send("ViewCharacterInfo");
        Assert.True(Sheet(after, "Melee avg damage") > Sheet(before, "Melee avg damage"), after);
        Assert.True(Sheet(after, "Armor coverage") > Sheet(before, "Armor coverage"), after);
        Assert.True(Sheet(after, "Block chance") > Sheet(before, "Block chance"), after);

        // Dragging the right-hand slot onto the item list unequips the sword and puts it back in
        // the pack.
        game.Send("ViewInventory\ndrag RightHandSlot Items");
        string unequipped = game.Send("ViewCharacterInfo");
        // The sword is off (the bonus for waiting moves the damage a little with the turns that passed).
        Assert.True(Sheet(unequipped, "Melee avg damage") < Sheet(after, "Melee avg damage"), unequipped);
        // The shield stays on (the block chance moves a little with the turns that passed).
        Assert.True(Sheet(unequipped, "Block chance") > Sheet(before, "Block chance"), unequipped);
        Assert.Contains("  Steel long sword", game.Send("ViewInventory"));
    }

    [Fact]
    public void TheSecondWeaponSetSwapsWithTheFirst()
    {
        using var game = EditorGame("Item.SteelLongSword");
        // PickItem takes the created sword from the tile straight into the pack.
        game.Send("PickItem");
        string unarmed = game.Send("ViewCharacterInfo");
        game.Send("click " + Shown(game.Send("ViewInventory"), "Steel long sword") + "\nclick Equip");
        float armed = Sheet(game.Send("ViewCharacterInfo"), "Melee avg damage");
        Assert.True(armed > Sheet(unarmed, "Melee avg damage"));
        // SwapWeapon switches to the second, empty set, so the damage falls. A second swap brings
        // the sword back.
        game.Send("ViewInventory\nSwapWeapon");
        float swapped = Sheet(game.Send("ViewCharacterInfo"), "Melee avg damage");
        Assert.True(swapped < armed);
        game.Send("ViewInventory\nSwapWeapon");
        Assert.True(Sheet(game.Send("ViewCharacterInfo"), "Melee avg damage") > swapped);
    }

    [Fact]
    public void APotionIsDrunkOnlyWhenItDoesSomethingAndFoodIsEaten()
    {
        using var game = EditorGame("Item.PermanentlyIncreaseStrengthPotion");
        game.Send("PickItem");
        float strength = Sheet(game.Send("ViewCharacterInfo"), "Strenght");
        // The starting health potion has nothing to heal at full HP.
        game.Send("ViewInventory\nclick Minor health potion");
        // Using it is refused and the inventory stays open, so the next clicks still land in it.
        Assert.Contains("Not needed", game.Send("click Use"));
        Assert.Contains("state Inventory", game.Status);
        // The strength potion is drunk, and that closes the inventory.
        game.Send("click Potion of strength\nclick Use");
        Assert.Contains("state InGame", game.Status);
        Assert.True(Sheet(game.Send("ViewCharacterInfo"), "Strenght") > strength);
        game.Send("ViewInventory\nclick Rations");
        Assert.Matches(@"log: Tester: \+\d+% satiation", game.Send("click Use"));
        // Searched in the whole transcript, so it can match any details printed earlier, such as
        // those shown when Rations was clicked.
        Assert.Contains("  Amount: 2\n", game.All.ToString());
    }

    [Fact]
    public void DroppedItemsAndGoldLieOnThePlayersTile()
    {
        using var game = EditorGame("Item.GoldCoins");
        // The test expects the created coins to be gone from the tile after one turn has passed.
        game.Send("Wait");
        Assert.Equal("", OnTile(game));
        string inventory = game.Send("ViewInventory");
        // The purse figure is the row reading "  N coins".
        int coins = int.Parse(Regex.Match(inventory, @"  (\d+) coins\n").Groups[1].Value);
        game.Send("click Minor health potion\nclick Drop");
        Assert.Contains("Minor health potion", OnTile(game));
        // Asks for one coin more than the purse holds. The assertion after it expects nothing to
        // be dropped.
        game.Send("click Drop gold\ntype Amount " + (coins + 1) + "\nclick Confirm");
        Assert.DoesNotContain("gold coins", OnTile(game));
        // The amount prompt stays open, so a valid amount can be typed at once. With 10 coins: 11
        // is refused, 1 is dropped leaving 9, then 9 is dropped leaving 0.
        Assert.Contains("  " + (coins - 1) + " coin", game.Send("type Amount 1\nclick Confirm"));
        Assert.Contains("1 gold coins", OnTile(game));
        Assert.Contains("  0 coin", game.Send("click Drop gold\ntype Amount " + (coins - 1) + "\nclick Confirm"));
        Assert.Contains((coins - 1) + " gold coins", OnTile(game));
    }

    [Fact]
    public void CarryingMoreThanTheCapacityEncumbers()
    {
        // Four full plates are meant to exceed the carrying capacity together.
        using var game = EditorGame(Enumerable.Repeat("Item.ShadowsteelFullPlate", 4).ToArray());
        game.Send("PickUpDetails");
        Assert.Contains("log: Tester: You are encumbered!", game.Send("click Pick up all"));
        // The inventory prints its load as "current/capacity" on a row of its own.
        Match weight = Regex.Match(game.Send("ViewInventory"), @"  (\d+)/(\d+)\n");
        Assert.True(int.Parse(weight.Groups[1].Value) > int.Parse(weight.Groups[2].Value), weight.Value);
        string dropped = "";
        // Drops one plate per pass until the relief message shows up or all four are gone. The
        // text of every drop is gathered into dropped.
        for (int plates = 4; plates > 0 && !dropped.Contains("You are no longer encumbered."); plates--)
            dropped += game.Send("click Shadowsteel full plate\nclick Drop");
        // The last load row is the one printed after the final drop.
        weight = Regex.Matches(dropped, @"  (\d+)/(\d+)\n").Last();
        Assert.Contains("You are no longer encumbered.", dropped);
        Assert.True(int.Parse(weight.Groups[1].Value) < int.Parse(weight.Groups[2].Value), weight.Value);
    }

    [Fact]
    public void AManaGemRechargesTheChosenWandWhichCastsWithItsMana()
    {
        using var game = EditorGame("Item.ManaGemRegular", "Item.DetectTrapsEnchantmentWand");
        game.Send("PickUpDetails\nclick Pick up all");
        string inventory = game.Send("ViewInventory");
        // Wand rows read "Wand of … ( mana / max )", and the groups capture name, mana and max.
        Match wand = Regex.Match(inventory, @"  (Wand of [^\n]*) \( (\d+) / (\d+) \)\n");
        (string name, int mana, int max) = (wand.Groups[1].Value, int.Parse(wand.Groups[2].Value), int.Parse(wand.Groups[3].Value));
        string details = game.Send("click " + wand.Value.Trim());
        int cost = int.Parse(Regex.Match(details, @"Uses (\d+) mana to cast").Groups[1].Value);
        // Using the gem waits for a target. The double click on the wand row chooses it.
        game.Send("click Mana gem ( 2d6 )\nclick Use");
        string charged = game.Send("doubleclick " + name + " ( " + mana + " / " + max + " )");
        int added = int.Parse(Regex.Match(charged, @"\n  \+?(\d+)\n").Groups[1].Value);
        // Since 2d6 adds at least 2, at least min(2, room left) is expected, and never more than
        // max. With 3 / 10 that is 2 to 7.
        Assert.True(added >= Math.Min(2, max - mana) && mana + added <= max, charged);
        // The wand row is printed again only when its mana changed.
        if (added > 0) Assert.Contains(name + " ( " + (mana + added) + " / " + max + " )", charged);
        Assert.DoesNotContain("Mana gem", game.Send("ViewInventory\nViewInventory"));
        mana += added;

        game.Send("click " + name + " ( " + mana + " / " + max + " )\nclick Use");
        // A cast takes its cost only when the wand holds enough mana, otherwise the figure stays
        // the same. With 8 mana and cost 5 the wand shows 3.
        int left = mana >= cost ? mana - cost : mana;
        Assert.Contains(name + " ( " + left + " / " + max + " )", game.Send("ViewInventory"));
    }

    [Fact]
    public void TheMouseOverItemsOnTheFloorShowsTheirNamesAndTheWindowsTheirDetails()
    {
        using var game = new HostSession();
        game.NewGame();
        (int x, int y) sword = game.Seen("Steel short sword")[0];
        // Pointing at the sword's tile and waiting 40 lets the tooltip show its name. Carriage
        // returns are stripped before matching.
        Assert.Contains("[Tooltip]\n  Steel short sword\n", game.Send($"click Close\ntile {sword.x} {sword.y}\nwait 40").Replace("\r", ""));
        // The pointer is moved away before the step onto the sword.
        game.Send("mouse 0 0\n" + Step(game.Tile, sword));
        string details = game.Send("PickUpDetails");
        foreach (string line in new[] { "One-handed weapon", "Short sword", "Weight: 2 stones", "piercing damage" }) Assert.Contains(line, details);
    }

    /// <summary>
    /// The Main campaign's first level as a town holds them, made in the level editor in an Assets folder of its own:
    /// beside the player's start (6,3) a town merchant at 5,4 and the Ancient Altars of the Warrior at 7,3, of the Arcane
    /// at 5,3 and of the Nimble at 6,2.
    /// </summary>
    static readonly Lazy<string> TownAssets = new Lazy<string>(() => ToolsTests.EditedHome("SMALL_TOWN",
        "click Monster\ndropdown Entity type: NPC\ndropdown Entity tier: Elite\ndropdown Entity: ArensalArensalMerchant\ntype Level: 5\nclicktile 5 4",
        "click Interactable\ndropdown Interactable type: AncientAltarOfTheWarrior\nclicktile 7 3",
        "dropdown Interactable type: AncientAltarOfTheArcane\nclicktile 5 3\ndropdown Interactable type: AncientAltarOfTheNimble\nclicktile 6 2"));

    /// <summary>A new Dawn of Shadows game (with the debug console) on that level, its story card and tutorial closed.</summary>
    static HostSession TownGame()
    {
        // "--assets" loads the edited town. Reading TownAssets.Value builds it on first use only.
        var game = new HostSession(null, "--editor", "--assets", TownAssets.Value);
        game.NewGame("Dawn of Shadows");
        // Confirm closes the campaign's story card.
        game.Send("Confirm");
        // Checks that the edited level loaded: its size, one NPC, and the start at 6,3.
        Assert.Contains("at home (14x10, 1 NPCs), tile 6,3", game.Status);
        Assert.Contains("npc Arensal Merchant 5,4", game.Sight);
        return game;
    }

    /// <summary>
    /// Create("Item.Apple", 2) gives "Console\ntype Command create Item.Apple\ntype Command create
    /// Item.Apple\nConsole".
    /// </summary>
    static string Create(string key, int times) => "Console\n" + string.Concat(Enumerable.Repeat("type Command create " + key + "\n", times)) + "Console";

    [Fact]
    public void TheAltarOfPowerForgesALegendaryForThreeRunesAndTurnsOneBackIntoARune()
    {
        using var game = TownGame();
        // Three runes are created but only two are picked up, so the first offer falls one short.
        game.Send(Create("Item.AncientRuneOfPower", 3) + "\nPickItem\nPickItem");
        // Moving right from 6,3 toward the Warrior altar at 7,3 opens its window.
        Assert.Contains("[UIAltarOfPowerPopUp]\n  Ancient Altar of the Warrior", game.Send("MoveRight").Replace("\r", ""));
        Assert.Contains("Three runes are needed.", game.Send("click Offer runes"));
        game.Send("click Close\nPickItem");
        // The third rune is offered. Waiting 90 gives the offer time to print, and Offered pulls
        // out the three choices.
        string[] offered = Offered(game.Send("MoveRight\nclick Offer runes\nwait 90"));
        Assert.Contains("state InDecisionPopup", game.Status);
        // Back at the altar while the forged item is still coming: the offer is spent, so no second forge.
        game.Send("click " + offered[2] + "\nclick Forge\nMoveRight\nclick Forge\nclick Close\nwait 90");
        // The forged item is expected to lie in Sight on 7,3, right after the altar's own entry.
        string legendary = Regex.Match(game.Sight, @"AncientAltarOfPower 7,3; ([^;]+) 7,3").Groups[1].Value;
        Assert.Equal(offered[2], legendary);
        Assert.DoesNotContain("Ancient rune of power", game.Send("ViewInventory\nViewInventory"));

        game.Send("MoveRight");
        Assert.Contains("log: Tester: " + legendary, game.Send("PickItem"));
        // Stepping away and back reopens the altar, and its extraction list shows the legendary.
        Assert.Contains("  " + legendary + "\n", game.Send("MoveLeft\nMoveRight\nclick Extract runes").Replace("\r", ""));
        // Converting the legendary is expected to leave a rune on 7,3 and take the item out of the
        // pack.
        game.Send("click Do rune conversion\nwait 90");
        Assert.Contains("state InGame", game.Status);
        Assert.Contains("Ancient rune of power 7,3", game.Sight);
        Assert.DoesNotContain(legendary, game.Send("ViewInventory"));

        // The altars of the other kinds offer three of their own.
        game.Send("Cancel");
        // From 6,3, left reaches the Arcane altar at 5,3, and down reaches the Nimble one at 6,2,
        // since up is y + 1.
        foreach (string altar in new[] { "MoveLeft", "MoveDown" })
        {
            // Each altar needs three runes of its own. Offered fails the test unless exactly three
            // names are listed.
            Offered(game.Send(Create("Item.AncientRuneOfPower", 3) + "\nPickItem\nPickItem\nPickItem\n" + altar + "\nclick Offer runes\nwait 90"));
            game.Send("click Close");
        }
    }

    /// <summary>The legendaries an altar offers for the runes: their names, listed before the first one's details.</summary>
    static string[] Offered(string printed)
    {
        // Keeps only the text after the echoed "wait 90", one trimmed line per entry.
        string[] shown = printed.Replace("\r", "").Split("> wait 90\n")[1].Split('\n').Select(l => l.Trim()).ToArray();
        // The first name appears again at index 3, where its details begin, so exactly three names
        // come before it. For [A, B, C, A, …] that index is 3.
        Assert.True(Array.IndexOf(shown, shown[0], 1) == 3, printed);
        return shown[..3];
    }

    /// <summary>The figure of a window's text on the line after the label, e.g. "Your gold:".</summary>
    static int Figure(string text, string label) => int.Parse(Regex.Match(text, Regex.Escape(label) + @"\n  (\d+)\n").Groups[1].Value);

    /// <summary>The chosen item's price at the end of its details as a click printed them; a price as the last one is not printed again.</summary>
    static int Price(string printed, int last)
    {
        // The price is the final "  N" line of the printed text.
        Match price = Regex.Match(printed.Replace("\r", ""), @"\n  (\d+)\n$");
        return price.Success ? int.Parse(price.Groups[1].Value) : last;
    }

    [Fact]
    public void TheMerchantSellsOnlyForGoldEnoughAndBuysThePlayersItems()
    {
        using var game = TownGame();
        // Moving up-left from 6,3 reaches the merchant at 5,4 and opens the trade window.
        string window = game.Send("MoveUpLeft").Replace("\r", "");
        Assert.Equal(0, Figure(window, "Your gold:"));
        // Stock names sit between "Merchant's gold:" and the "  Price:" section, each a line of
        // letters followed by a number line.
        string[] stock = Regex.Matches(window.Split("Merchant's gold:")[1].Split("  Price:")[0], @"\n  ([A-Za-z]+)\n  \d+(?=\n)")
            .Select(m => m.Groups[1].Value).ToArray();
        Assert.NotEmpty(stock);
        // Nothing has been clicked before this, so -1 serves as the fallback.
        int price = Price(game.Send("click " + stock[0]), -1);
        Assert.Contains("You don't have enough gold", game.Send("click Buy item"));

        // Eight created coin piles are picked up to give the player some gold.
        game.Send("Cancel\n" + Create("Item.GoldCoins", 8) + "\nPickUpDetails\nclick Pick up all");
        window = game.Send("MoveUpLeft").Replace("\r", "");
        (int gold, int merchantGold) = (Figure(window, "Your gold:"), Figure(window, "Merchant's gold:"));
        // Clicks the stock in order until one costs no more than the gold held. price carries over
        // whenever a click prints no new price.
        string cheap = stock.First(item => (price = Price(game.Send("click " + item), price)) <= gold);
        // After the echoed command, the player's gold is printed, then the merchant's. With 80
        // gold, a merchant holding 500, and a price of 30, the lines read 50, then 530.
        Assert.StartsWith($"  {gold - price}\n  {merchantGold + price}\n", game.Send("click Buy item").Replace("\r", "").Split('\n', 2)[1]);
        Assert.Contains("  " + cheap + "\n", game.Send("click Show sell items").Replace("\r", ""));

        (gold, merchantGold) = (gold - price, merchantGold + price);
        // Selling the starting potion should move gold the opposite way.
        price = Price(game.Send("click MinorHealthPotion"), -1);
        Assert.True(price > 0);
        Assert.StartsWith($"  {gold + price}\n  {merchantGold - price}\n", game.Send("click Sell item").Replace("\r", "").Split('\n', 2)[1]);
        // The sold-to list shows the potion with a count of 1.
        Assert.Contains("  MinorHealthPotion\n  1\n", game.Send("click Show sold to items").Replace("\r", ""));

        // A new stock costs what the window shows, and the next one more.
        game.Send("Cancel\n" + Create("Item.GoldCoins", 20) + "\nPickUpDetails\nclick Pick up all");
        window = game.Send("MoveUpLeft").Replace("\r", "");
        (gold, int restock) = (Figure(window, "Your gold:"), Figure(window, "Restock price:"));
        Assert.True(gold >= restock, window);
        // The first number after the echo is the player's gold once the restock is paid. The final
        // line is the price of the next restock.
        Match renewed = Regex.Match(game.Send("click Re new stock if possible").Replace("\r", ""), @"^> [^\n]*\n  (\d+)\n(?:.*\n)*  (\d+)\n$");
        Assert.Equal(gold - restock, int.Parse(renewed.Groups[1].Value));
        Assert.True(int.Parse(renewed.Groups[2].Value) > restock);
        // Each stock drew its items from every item type the game generates.
        Assert.False(game.Logged("No items for type"));
    }
}

/// <summary>The item catalogue and the starting gear, in-process: the tables a new character's gear is drawn from.</summary>
public class ItemCatalogueTests
{
    [Fact]
    public void EveryRaceAndClassStartsWithRegisteredItemsThatHaveNames()
    {
        // Climbs five folders up from the test build output to the source tree's English language
        // file.
        string language = System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "../../../../../src/Resources/Language.en.txt"));
        // Each key is the text before "=" on its line.
        var named = new System.Collections.Generic.HashSet<string>(language.Split('\n').Select(l => l.Split('=')[0].Trim()));
        foreach (Race race in Race.GetPlayableRaces())
            foreach (EntityClass entityClass in EntityClass.GetPlayableClasses())
            {
                // Each playable race and class pairing must receive some gear.
                Item[] gear = ItemsByRaceAndClassRepository.GetStartingItems(race, entityClass);
                Assert.NotEmpty(gear);
                foreach (Item item in gear)
                {
                    // Each starting item must be the very template the repository holds under its
                    // id, and also under its upper-cased key.
                    Assert.Same(item, ItemRepository.GetTemplateById(item.GetItemTemplateId()));
                    Assert.Same(item, ItemRepository.GetItemByName(item.i18nKey.ToUpperInvariant()));
                    Assert.Contains(item.i18nKey, named);
                }
            }
    }

    /// <summary>
    /// A legendary HP-regeneration modifier is expected to be worth 900 gold.
    /// </summary>
    [Fact]
    public void ARegenerationEnchantmentIsPricedByItsBonus() =>
        Assert.Equal(900, ItemModifierTemplate.ChangeHPRegenModifierLegendary.GetModifier().GetGoldValue());
}
