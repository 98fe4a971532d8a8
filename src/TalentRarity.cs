using System.Collections.Generic;

/// <summary>
/// Fixed set of rarities; the private constructor means only the four static instances exist.
/// </summary>
public class TalentRarity
{

    public static readonly TalentRarity COMMON = new TalentRarity(0, 10);
    public static readonly TalentRarity UNCOMMON = new TalentRarity(1, 5);
    public static readonly TalentRarity RARE = new TalentRarity(2, 2);
    public static readonly TalentRarity LEGENDARY = new TalentRarity(3, 1);

    public int id;

    /// <summary>
    /// Relative weight per talent card, e.g. a common is ten times as likely as a legendary.
    /// </summary>
    public readonly int appearanceOdds;

    /// <summary>
    /// Filled by the constructor as statics initialize, so its order is COMMON, UNCOMMON, RARE,
    /// LEGENDARY.
    /// </summary>
    private static List<TalentRarity> rareties;//Private rarieties so that each time I create a new rarity it have a unique id. All must be created in constructor

    private TalentRarity(int id, int appearanceOdds)
    {
        this.id = id;
        this.appearanceOdds = appearanceOdds;

        if (rareties == null)
        {
            rareties = new List<TalentRarity>();
        }
        rareties.Add(this);
    }

    public override string ToString()
    {
        return string.Format("[TalentRarity: " + id + "]");
    }

    public static List<TalentRarity> GetRaretiesAvailable()
    {
        return rareties;
    }

}
