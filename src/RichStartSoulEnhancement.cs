/*
 * Gives a player starting gold at game start. The dice set through the chained setter are rolled
 * together, and the result becomes the value of one new gold coin item added to the player.
 */
using UnityEngine;

public class RichStartSoulEnhancement : SoulEnhancement, IGameStartSoulEnhancement
{
    public Dice[] startingMoneyDices;

    public RichStartSoulEnhancement(SoulEnhancement.Id id, string resourceKey, params Id[] dependencies) : base(id, resourceKey, dependencies)
    {

    }

    public RichStartSoulEnhancement SetStartingMoneyDices(Dice[] dices)
    {
        this.startingMoneyDices = dices;
        return this;
    }

    public void Apply(Player p)
    {
        // Without dice an error is logged and no gold is added.
        if (startingMoneyDices == null)
        {
            Debug.LogError("Enhancement " + id.ToString() + " not applied correctly!");
            return;
        }

        int total = Dice.RollSeveral(startingMoneyDices);
        Coins cn = GameManager.instance.ig.CreateNewCopy(ItemRepository.GoldCoins) as Coins;
        // The whole roll goes into a single coin item, so rolls of 3 and 5 give one item valued 8.
        cn.SetGoldValue(total);
        p.AddItemToEntity(cn);
    }
}
