/*
 * Gives a player a random number of starting keys at game start. Dice set through the chained
 * setter decide how many keys there are, and each key's type is picked at random from the
 * generated key types.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeyMasterSoulEnhancement : SoulEnhancement, IGameStartSoulEnhancement
{
    public Dice[] startingKeysDices;

    public KeyMasterSoulEnhancement(SoulEnhancement.Id id, string resourceKey, params Id[] dependencies) : base(id, resourceKey, dependencies)
    {

    }

    public KeyMasterSoulEnhancement SetStartingKeysDices(Dice[] dices)
    {
        this.startingKeysDices = dices;
        return this;
    }

    public void Apply(Player p)
    {
        // Without dice there is no count to roll, so an error is logged and no keys are added.
        if (startingKeysDices == null)
        {
            Debug.LogError("Enhancement " + id.ToString() + " not applied correctly!");
            return;
        }

        List<Key.KeyType> keyTypes = Key.GetRandomGeneratedKeyTypes();
        int keysCount = Dice.RollSeveral(startingKeysDices);
        for (int k = 0; k < keysCount; k++)
        {
            // Integer Random.Range excludes its upper bound, so every index is within the list;
            // each key picks its type on its own, so types can repeat.
            Key newKey = GameManager.instance.ig.CreateNewCopy(Key.GetTemplateFor(keyTypes[UnityEngine.Random.Range(0, keyTypes.Count)])) as Key;
            newKey.SetBaseGoldValue(0);
            p.AddItemToEntity(newKey);
        }
    }
}
