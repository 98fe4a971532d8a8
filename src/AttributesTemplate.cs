/*
 * Turns per-attribute dice sets into an Attributes value, either by rolling them or by scaling
 * their averages by a level count; both results are taken from the Attributes pool.
 */
using UnityEngine;

public class AttributesTemplate {
	private Dice[] strength;
	private Dice[] constitution;
	private Dice[] agility;
	private Dice[] intelligence;
	private Dice[] magic;
	private Dice[] perception;
	private Dice[] fate;

	public AttributesTemplate(
		Dice[] strenght,
		Dice[] constitution,
		Dice[] agility,
		Dice[] intelligence,
		Dice[] magic,
		Dice[] perception,
		Dice[] fate
	){
		// The parameter strenght is stored in the strength field.
		this.strength = strenght;
		this.constitution = constitution;
		this.agility = agility;
		this.intelligence = intelligence;
		this.magic = magic;
		this.perception = perception;
		this.fate = fate;
	}

    /// <summary>
    /// Rolls each attribute's dice with Dice.RollSeveral and takes a pooled instance holding the
    /// seven results. It then adds flatModifier to every attribute, so rolls of 4 and 2 with a
    /// modifier of -1 become 3 and 1.
    /// </summary>
    public Attributes BuildAttributes(int flatModifier) {
        return Attributes.PoolAttributes(
			Dice.RollSeveral(strength),
			Dice.RollSeveral(constitution),
			Dice.RollSeveral(agility),
			Dice.RollSeveral(intelligence),
			Dice.RollSeveral(magic),
			Dice.RollSeveral(perception),
			Dice.RollSeveral(fate)
		).Add(flatModifier);
	}

	/// <summary>
	/// Each attribute is the average roll plus flatModifier, times numLevels, then rounded. For an
	/// average of 3.5, a modifier of -1 and 4 levels: (3.5 - 1) * 4 = 10.
	/// </summary>
	public Attributes BuildAveragedAttributes(int flatModifier, int numLevels) {
		// Mathf.RoundToInt sends halves to the even integer, so a product of 10.5 gives 10; a
		// numLevels of 0 makes every attribute 0.
		return Attributes.PoolAttributes(
			Mathf.RoundToInt((Dice.GetAverage(strength) + flatModifier) * numLevels),
			Mathf.RoundToInt((Dice.GetAverage(constitution) + flatModifier) * numLevels),
			Mathf.RoundToInt((Dice.GetAverage(agility) + flatModifier) * numLevels),
			Mathf.RoundToInt((Dice.GetAverage(intelligence) + flatModifier) * numLevels),
			Mathf.RoundToInt((Dice.GetAverage(magic) + flatModifier) * numLevels),
			Mathf.RoundToInt((Dice.GetAverage(perception) + flatModifier) * numLevels),
			Mathf.RoundToInt((Dice.GetAverage(fate) + flatModifier) * numLevels)
		);
	}
}
