/*
 * Drives a running game through HostSession commands to check targeting, spell casting, learning
 * spells from items, class talents and the action bars. Each test opens its own session and reads
 * results from the text each Send returns and from the Status, Tile, Number and Seen readings.
 * EnemyWithin serves the casting test: it explores or waits until an enemy is near, so the cast
 * has a real target. Where chance decides an outcome, the test either reruns the play through
 * HostSession.Retry or accepts each possible outcome.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Targeting mode, spells, talents and the action bars, from a new Challenge Dungeon game.</summary>
public class SpellsTests
{
    /// <summary>Explores, then waits, until an enemy stands within range of the player; null if none came.</summary>
    static (int x, int y)? EnemyWithin(HostSession game, int range)
    {
        // Holds what the previous step printed; HostSession.NextStep takes it with the loop index
        // to choose the next exploring move.
        string last = "";
        // At most 80 steps, and the loop also stops once HP reaches 0, so a death ends the search
        // with null.
        for (int i = 0; i < 80 && game.Number("HP") > 0; i++)
        {
            var (x, y) = game.Tile;
            // Distance is the larger of the two axis gaps, so a diagonal counts as one step: an
            // enemy at (x+2, y+1) is within range 2. The first enemy in Seen's order is returned.
            var near = game.Seen("enemy").Where(e => Math.Max(Math.Abs(e.x - x), Math.Abs(e.y - y)) <= range).ToArray();
            if (near.Length > 0) return near[0];
            // While an enemy is in sight but out of range, the player waits in place instead of
            // exploring on.
            last = game.Send(game.Seen("enemy").Length > 0 ? "Wait" : HostSession.NextStep(last, i));
            // A decision popup would take the commands that follow; Cancel closes it so the search
            // can go on.
            if (game.Status.Contains("InDecisionPopup")) game.Send("Cancel");
        }
        return null;
    }

    [Fact]
    public void TargetingModeMovesTheTargetAndConfirmOrCancelEndsIt()
    {
        using var game = new HostSession();
        game.NewGame();
        var (x, y) = game.Tile;
        // Look starts the target on the player's own tile, which is why one MoveUp puts it at y +
        // 1.
        game.Send("Look");
        Assert.Contains("state InGameNeedsTarget", game.Status);
        game.Send("MoveUp");
        Assert.Contains($"target {x},{y + 1}", game.Status);
        game.Send("MoveRight");
        Assert.Contains($"target {x + 1},{y + 1}", game.Status);
        // Confirming prints a log line and returns to plain InGame with no target shown.
        Assert.Contains("log: ", game.Send("ConfirmTarget"));
        Assert.Contains("state InGame,", game.Status);
        Assert.DoesNotContain("target", game.Status);

        // Cancel also leaves targeting mode, without a confirm.
        game.Send("Look\nCancel");
        Assert.Contains("state InGame,", game.Status);
        Assert.DoesNotContain("target", game.Status);

        // A kick is aimed at a neighbour: the direction key carries it out at once.
        game.Send("Kick\nMoveDown");
        Assert.Contains("state InGame,", game.Status);
        // Swapping needs a friend on the tile, a door a tile next to the player.
        Assert.Contains("Can only swap with friends", game.Send($"SwapPosition\ntile {x} {y + 1}\nConfirmTarget"));
        // Two tiles towards the level's middle, away from the screen's edges and the panels there.
        int width = int.Parse(Regex.Match(game.Status, @"\((\d+)x").Groups[1].Value);
        // The width is parsed from the "(WxH" part of the status. Example: on a level 40 wide a
        // player at x 10 clicks x 12 and one at x 30 clicks x 28; two tiles off is farther than
        // the door action allows.
        Assert.Contains("Too far away from the door", game.Send($"ChangeDoorState\nclicktile {(x < width / 2 ? x + 2 : x - 2)} {y}"));
        // Neither refused action moved the player.
        Assert.Equal((x, y), game.Tile);
    }

    [Fact]
    public void MageCastsFromTheBarOnAnEnemySpendingManaUntilItRunsOut()
    {
        // A play-through that chance may spoil (a death, a foe that never comes) runs again in a new game.
        HostSession.Retry(() =>
        {
            using var game = new HostSession();
            game.NewGame(characterClass: "Mage");
            Assert.Contains("action bar 1: 1 Fire Flare I", game.Send("bar"));
            Assert.Contains("Can't target yourself", game.Send($"Action1\ntile {game.Tile.x} {game.Tile.y}\nConfirmTarget"));
            var enemy = EnemyWithin(game, 2);
            // On failure the message is everything the session printed.
            Assert.True(enemy.HasValue, game.All.ToString());
            int mana = game.Number("mana");
            game.Send("Action1");
            Assert.Contains("state InGameNeedsTarget", game.Status);
            game.Send($"tile {enemy.Value.x} {enemy.Value.y}");
            Assert.Contains($"target {enemy.Value.x},{enemy.Value.y}", game.Status);
            string cast = game.Send("ConfirmTarget");
            // A hit, a damage line or a dodge all count as a cast that went off.
            Assert.Matches(@"hit the .* for \d+ HP|~ \d+ dmg|dodged", cast);
            // One cast costs 6 to 8 mana.
            Assert.InRange(game.Number("mana"), mana - 8, mana - 6);

            // The enemy's tile or the floor where it stood: each cast costs its mana until too little is left.
            string last = "";
            // Up to six more casts at the same tile, stopping at the first "Out of mana".
            for (int i = 0; i < 6 && !last.Contains("Out of mana"); i++)
                last = game.Send($"Action1\ntile {enemy.Value.x} {enemy.Value.y}\nConfirmTarget");
            Assert.Contains("Out of mana", last);
            // The cast was refused for lack of mana, so what is left is below its cost: at most 7
            // when a cast costs up to 8.
            Assert.InRange(game.Number("mana"), 0, 7);
        });
    }

    [Fact]
    public void SpellLearnedFromAnItemGoesOnTheBarAndTheSpellsScreen()
    {
        // A Warrior first: its wand shows no Learn button, so clicking it fails.
        using (var warrior = new HostSession())
        {
            warrior.Send("click Challenge Dungeon\nclick Easy");
            warrior.Send("click Confirm\nclick Human\nclick Confirm\nclick Warrior\ntype Name Tester\nclick Confirm");
            // The first inventory entry starting "Wand of" is read with its whole name, which the
            // click needs.
            string wand = Regex.Match(warrior.Send("ViewInventory"), @"  (Wand of [^\n]*)").Groups[1].Value;
            warrior.Send("click " + wand);
            Assert.Contains("no Selectable named 'Learn'", warrior.Send("click Learn"));
        }
        // The second session runs with --editor and plays a Mage, whose wand can be learned from.
        using var game = new HostSession(null, "--editor");
        game.Send("click Challenge Dungeon\nclick Easy");
        game.Send("click Confirm\nclick Human\nclick Confirm\nclick Mage\ntype Name Tester\nclick Confirm");
        string item = Regex.Match(game.Send("ViewInventory"), @"  (Wand of [^\n]*)").Groups[1].Value;
        game.Send("click " + item);
        string dialog = game.Send("click Learn");
        Assert.Contains("[UISpellLearning]", dialog);
        // Learning from a wand carries a 200% penalty and shows a percent chance.
        Assert.Matches(@"Learn Detect Traps Enchantment I from Wand of .*\n.*Learning penalty: 200%\.\n.*Chance to learn: \d+%", dialog);
        string tried = game.Send("click Confirm");
        Assert.Contains("state InGame,", game.Status);
        // The wand is gone whether or not the spell was learned.
        Assert.DoesNotContain("Wand of", game.Send("ViewInventory"));
        game.Send("Cancel");
        // A learned spell lands on slot 2 and on the spells screen; a failure prints a "~ " line
        // instead.
        if (tried.Contains("Detect Traps Enchantment I learned!"))
        {
            Assert.Contains("2 Detect Traps Enchantment I", game.Send("bar"));
            Assert.Contains("Detect Traps Enchantment I", game.Send("ViewSpellsInfo\nCancel"));
        }
        else Assert.Contains("~ ", tried);

        // A spell book teaches its spell the same way, without the penalty.
        game.Send("Console\ntype Command create Item.SpellBookOfFrostBolt\nConsole\nPickItem\nViewInventory\nclick Spell book of Frost Bolt");
        Assert.Matches(@"Learn Frost Bolt I from Spell book of Frost Bolt\.\n.*Learning penalty: none\.", game.Send("click Learn"));
        // Only a success is checked here; a failed attempt asserts nothing.
        if (game.Send("click Confirm").Contains("Frost Bolt I learned!"))
        {
            Assert.Contains(" Frost Bolt I", game.Send("bar"));
            Assert.Contains("Frost Bolt I", game.Send("ViewSpellsInfo"));
        }
    }

    [Fact]
    public void ActiveTalentsOfTwoClassesAndAPassiveInForce()
    {
        using (var assassin = new HostSession())
        {
            assassin.NewGame(characterClass: "Assassin");
            Assert.Contains("1 Stealth I", assassin.Send("bar"));
            string hide = assassin.Send("Action1");
            Assert.Contains("1 Stealth I (cooldown 5)", assassin.Send("bar"));
            assassin.Send("Wait");
            Assert.Contains("1 Stealth I (cooldown 4)", assassin.Send("bar"));
            // The expected reply depends on the first try: after a failed hide it is "Not ready
            // yet", after a successful one "No longer hidden!".
            Assert.Contains(hide.Contains("Failed to hide") ? "Not ready yet" : "No longer hidden!", assassin.Send("Action1"));
            string screen = assassin.Send("ViewTalentInfo");
            Assert.Contains("Stealth I", screen);
            // The talent screen lists the class talent beside the race's Human Spirit.
            Assert.Contains("Human Spirit", screen);
        }
        using var druid = new HostSession();
        druid.NewGame(race: "Otwok", characterClass: "Druid");
        Assert.Contains("1 Humanoid Aspect; 2 Bear Aspect", druid.Send("bar"));
        // The Otwok's fire vulnerability: half the resistance the other elements have.
        string sheet = druid.Send("ViewCharacterInfo");
        // Reads the percent below an element's name on the character sheet, negative values
        // included.
        int Resistance(string element) => int.Parse(Regex.Match(sheet, element + @":\n\s+(-?\d+)%").Groups[1].Value);
        // Fire sits 50 points under nature: nature 20% means fire -30%.
        Assert.Equal(Resistance("nature") - 50, Resistance("fire"));
        druid.Send("Cancel");
        // The second number of "HP a/b" is the maximum, which the aspects change.
        int hp = int.Parse(Regex.Match(druid.Status, @"HP \d+/(\d+)").Groups[1].Value);
        // Bear Aspect, on slot 2, raises maximum HP.
        druid.Send("Action2");
        Assert.True(int.Parse(Regex.Match(druid.Status, @"HP \d+/(\d+)").Groups[1].Value) > hp, druid.Status);
        // Humanoid Aspect is refused at once, then after two Waits it brings maximum HP back to
        // the starting value.
        Assert.Contains("Not ready yet", druid.Send("Action1"));
        druid.Send("Wait\nWait\nAction1");
        Assert.Equal(hp, int.Parse(Regex.Match(druid.Status, @"HP \d+/(\d+)").Groups[1].Value));
    }

    [Fact]
    public void SpellsGoOnSlotsOfSeveralBarsByKeyAndByDragAndStayAfterContinue()
    {
        using var game = new HostSession();
        game.NewGame(characterClass: "Mage");
        // The spell clicked on the spells screen goes to the slot of the Action key pressed, so
        // one spell can sit on two slots.
        game.Send("ViewSpellsInfo\nclick Fire Flare I\nAction4");
        game.Send("ViewTalentInfo\ndrag Human Spirit onto Slot 7\nCancel");
        // No slot 7 is listed: the Human Spirit drag put nothing there.
        Assert.Contains("action bar 1: 1 Fire Flare I; 4 Fire Flare I; 6 Minor health potion x4\n", game.Send("bar"));
        // Dragging slot 6 onto an empty slot 2 moves the potions and leaves 6 empty.
        game.Send("drag Slot 6 onto Slot 2");
        Assert.Contains("action bar 1: 1 Fire Flare I; 2 Minor health potion x4; 4 Fire Flare I\n", game.Send("bar"));
        Assert.Contains("action bar 2: empty", game.Send("NextActionBar\nbar"));
        game.Send("ViewSpellsInfo\ndrag Fire Flare I onto Slot 3\nCancel");
        Assert.Contains("action bar 2: 3 Fire Flare I\n", game.Send("bar"));
        // The bars cycle: previous from 2 is 1, previous from 1 wraps to 3, and next from 3 comes
        // back to 1.
        Assert.Contains("action bar 1:", game.Send("PreviousActionBar\nbar"));
        Assert.Contains("action bar 3: empty", game.Send("PreviousActionBar\nbar"));
        Assert.Contains("action bar 1:", game.Send("NextActionBar\nbar"));

        // Exiting and continuing reloads the save; both bars come back as they were set.
        game.Send("Cancel\nclick Exit to Main Menu\nclick Continue");
        Assert.Contains("action bar 1: 1 Fire Flare I; 2 Minor health potion x4; 4 Fire Flare I\n", game.Send("bar"));
        Assert.Contains("action bar 2: 3 Fire Flare I\n", game.Send("NextActionBar\nbar"));
    }
}
