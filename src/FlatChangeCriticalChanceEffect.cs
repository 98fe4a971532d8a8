/*
 * A temporary status that holds one flat critical-chance change and exposes it through
 * GetModifierValue under the FlatChangeCriticalChance type. Instantiate makes a fresh copy with
 * the same lifetime and value, and the nested JSON class saves the value and rebuilds the effect
 * from it.
 */
using UnityEngine;

public class FlatChangeCriticalChanceEffect : BaseTemporalModifier
{
	private static readonly ModifierType[] modTypes = new ModifierType[1] { TemporalModifierType.FlatChangeCriticalChance };

	private float criticalChanceFlatModifier;

	/// <summary>
	/// The parameter named criticalChanceMultModifier is stored unchanged as the flat value;
	/// nothing here multiplies it.
	/// </summary>
	public FlatChangeCriticalChanceEffect(int timeToLive, float criticalChanceMultModifier, ModifierId modifierId, StatusEffect.Id statusEffect)
		: base(statusEffect, timeToLive, 1, modifierId)
	{
		criticalChanceFlatModifier = criticalChanceMultModifier;
	}

	protected FlatChangeCriticalChanceEffect(JsonFlatChangeCriticalChanceEffect json)
		: base(json)
	{
		criticalChanceFlatModifier = json.criticalChanceFlatModifier;
	}

	public float GetModifierValue()
	{
		return criticalChanceFlatModifier;
	}

	/// <summary>
	/// The copy takes the current timeToLive, modifierId and status id along with the flat value.
	/// </summary>
	public override ITemporalModifier Instantiate()
	{
		return new FlatChangeCriticalChanceEffect(timeToLive, criticalChanceFlatModifier, modifierId, statusEffect);
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonFlatChangeCriticalChanceEffect(this);
	}

	/// <summary>
	/// Only the flat value is added here; lifetime and ids go through the base JSON class.
	/// </summary>
	public class JsonFlatChangeCriticalChanceEffect : JsonBaseTemporalModifier
	{
		public float criticalChanceFlatModifier;

		public JsonFlatChangeCriticalChanceEffect()
		{
		}

		public JsonFlatChangeCriticalChanceEffect(FlatChangeCriticalChanceEffect effect)
			: base(effect)
		{
			criticalChanceFlatModifier = effect.criticalChanceFlatModifier;
		}

		public override BaseModifier BuildOriginal()
		{
			return new FlatChangeCriticalChanceEffect(this);
		}
	}
}
