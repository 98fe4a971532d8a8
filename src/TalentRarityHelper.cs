/*
 * Draws talents at random without replacement, weighting each one by the appearance odds of its
 * rarity for the given class. Instantiate sorts the options into one bucket per rarity and adds
 * each talent's odds to a running card total. DrawTalentRandomly picks a card number, walks the
 * rarities in their creation order while adding count times odds, and takes a random talent from
 * the first bucket whose running sum passes that number. The drawn talent is removed and its odds
 * are subtracted from the total, so each talent can be drawn at most once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TalentRarityHelper
{

    private Dictionary<TalentRarity, List<Talent>> talentsByRarity;
    /// <summary>
    /// Always equals the sum over buckets of count times appearance odds.
    /// </summary>
    private int totalTalentCards;

    private TalentRarityHelper()
    {
        totalTalentCards = 0;
        talentsByRarity = new Dictionary<TalentRarity, List<Talent>>();
        foreach (TalentRarity rarity in TalentRarity.GetRaretiesAvailable())
        {
            talentsByRarity.Add(rarity, new List<Talent>());
        }
    }

    public static TalentRarityHelper Instantiate(EntityClass entityClass, List<Talent> allOptions)
    {
        TalentRarityHelper newTalentRarityHelper = new TalentRarityHelper();
        foreach (Talent talent in allOptions)
        {
            TalentRarity talentRarity = talent.GetRarity(entityClass);
            newTalentRarityHelper.talentsByRarity[talentRarity].Add(talent);
            newTalentRarityHelper.totalTalentCards += talentRarity.appearanceOdds;
        }
        return newTalentRarityHelper;
    }

    public Talent DrawTalentRandomly()
    {
        if (totalTalentCards <= 0)
        {
            return null;
        }
        // With two COMMON talents (odds 10) and one RARE (odds 2), the total is 22: cards 0 to 19
        // pick COMMON, and cards 20 and 21 pick RARE.
        int cardId = UnityEngine.Random.Range(0, totalTalentCards);
        int curId = 0;
        foreach (TalentRarity rarity in TalentRarity.GetRaretiesAvailable())
        {
            int rarityAmount = talentsByRarity[rarity].Count;
            curId += rarityAmount * rarity.appearanceOdds;

            //Check if draw the card from this rarity.
            if (cardId < curId)
            {
                int index = UnityEngine.Random.Range(0, rarityAmount);
                //Remove the card from the deck.
                Talent talent = talentsByRarity[rarity][index];
                talentsByRarity[rarity].RemoveAt(index);
                totalTalentCards -= rarity.appearanceOdds;
                return talent;
            }
        }
        // Reached only if the total stops matching the bucket contents.
        throw new System.AccessViolationException("Should not reach this line");
    }
}
