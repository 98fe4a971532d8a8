/*
 * A temporary status that adds a fixed amount to dodge chance through IChangeFlatDodgeChance.
 * Instantiate copies the lifetime and amount, and the nested JSON class saves the amount and
 * rebuilds the effect from it.
 */
using UnityEngine;

public class FlatDodgeModifierEffect : BaseTemporalModifier, IChangeFlatDodgeChance
{
	private static readonly ModifierType[] modTypes = new ModifierType[1] { TemporalModifierType.ChangeFlatDodgeChance };

	private float dodgeChanceFlatModifier;

	public FlatDodgeModifierEffect(int timeToLive, float dodgeChanceFlatModifier, ModifierId modifierId, StatusEffect.Id statusEffect)
		: base(statusEffect, timeToLive, 1, modifierId)
	{
		this.dodgeChanceFlatModifier = dodgeChanceFlatModifier;
	}

	protected FlatDodgeModifierEffect(JsonFlatDodgeModifierEffect json)
		: base(json)
	{
		dodgeChanceFlatModifier = json.dodgeChanceFlatModifier;
	}

	/// <summary>
	/// The entity argument is ignored; every entity gets the same stored amount.
	/// </summary>
	public float GetFlatDodgeChanceChange(Entity e)
	{
		return dodgeChanceFlatModifier;
	}

	/// <summary>
	/// Builds a new instance from the current lifetime, amount and ids instead of sharing this one.
	/// </summary>
	public override ITemporalModifier Instantiate()
	{
		return new FlatDodgeModifierEffect(timeToLive, dodgeChanceFlatModifier, modifierId, statusEffect);
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonFlatDodgeModifierEffect(this);
	}

	public class JsonFlatDodgeModifierEffect : JsonBaseTemporalModifier
	{
		public float dodgeChanceFlatModifier;

		public JsonFlatDodgeModifierEffect()
		{
		}

		public JsonFlatDodgeModifierEffect(FlatDodgeModifierEffect effect)
			: base(effect)
		{
			dodgeChanceFlatModifier = effect.dodgeChanceFlatModifier;
		}

		/// <summary>
		/// Loading runs through the protected JSON constructor, which restores only the dodge
		/// amount on top of the base fields.
		/// </summary>
		public override BaseModifier BuildOriginal()
		{
			return new FlatDodgeModifierEffect(this);
		}
	}
}
