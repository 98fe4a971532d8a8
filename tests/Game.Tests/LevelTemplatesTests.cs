/*
 * Collects every static LevelMetaInfo field by reflection and gathers the ids of the hand-made
 * levels and of every layered dungeon. It then loads each id, one after another, in a single
 * level-editor session and checks that the status line reports the level's size and NPC count. For
 * levels listed with a merchant, it inspects the merchant's tile and expects the merchant's name.
 */
using System.Linq;
using System.Reflection;
using Xunit;

/// <summary>The hand-made level templates the campaigns name, each loaded through the game's own loader, with the merchants the code places in them.</summary>
public class LevelTemplatesTests
{
    [Fact]
    public void EveryTemplateTheLevelsNameLoads()
    {
        FieldInfo[] fields = typeof(LevelMetaInfo).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        // GetValue(null) works because only static fields are read; fields of any other type are
        // dropped by the filter.
        LevelMetaInfo[] levels = fields.Where(f => f.FieldType == typeof(LevelMetaInfo)).Select(f => (LevelMetaInfo)f.GetValue(null)).ToArray();
        // Distinct keeps an id shared by a level and a dungeon from loading twice, and the
        // ordering fixes the load order between runs.
        string[] named = levels.Where(l => !l.isGenerated).Select(l => l.id)
            .Concat(levels.SelectMany(l => l.layeredDungeons ?? new LevelMetaInfo.LayeredDungeon[0]).Select(d => d.id))
            .Distinct().OrderBy(id => id).ToArray();
        Assert.Contains("home", named);
        Assert.Contains("lvl_0_layered", named);
        var merchants = new (string level, string tile, string name)[]
        {
            ("Arensal", "9 3", "Arensal Merchant"), ("VINSCIAN_CARAVAN", "5 3", "Vinscian Caravan Weapon Merchant"),
            ("VINSCIAN_CARAVAN", "7 3", "Vinscian Caravan Potion Merchant"), ("VINSCIAN_CARAVAN", "9 3", "Vinscian Caravan General Merchant"),
            ("UNDERWORLD_TUNNELS_ARMY_ENCAMPMENT", "6 4", "Elven Army Camp Merchant"),
        };

        using var editor = new HostSession(null, "--editor", "--scene", "editor");
        editor.Send("click Level");
        foreach (string id in named)
        {
            editor.Send($"type levelIdField {id}\nclick Load");
            Assert.Matches($@"at {id} \(\d+x\d+, \d+ NPCs\)", editor.Status);
            foreach (var merchant in merchants.Where(m => m.level == id))
                Assert.Contains($"; {merchant.name} level", editor.Send("show " + merchant.tile));
        }
    }
}
