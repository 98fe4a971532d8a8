/*
 * A permanent modifier that stores how many levels to add to spells, exposed through
 * GetAddedSpellLevels under the IncreaseSpellsLevel type. The number is set with a chained setter
 * and saved by the nested JSON class.
 */
using UnityEngine;

public class IncreaseCastSpellLevelEffect : BaseModifier
{
	public class JsonIncreaseCastSpellLevelEffect : JsonBaseModifier
	{
		public int addedSpellLevels;

		public JsonIncreaseCastSpellLevelEffect()
		{
		}

		public JsonIncreaseCastSpellLevelEffect(IncreaseCastSpellLevelEffect modifier)
			: base(modifier)
		{
			addedSpellLevels = modifier.addedSpellLevels;
		}

		public override BaseModifier BuildOriginal()
		{
			return new IncreaseCastSpellLevelEffect(this);
		}
	}

	private static readonly ModifierType[] modTypes = new ModifierType[1] { TemporalModifierType.IncreaseSpellsLevel };

	protected int addedSpellLevels;

	public IncreaseCastSpellLevelEffect(StatusEffect.Id statusEffect, ModifierId modifierId)
		: base(modifierId, statusEffect)
	{
		// Starts at 0, so a modifier with no SetAddedSpellLevels call adds nothing.
		addedSpellLevels = 0;
	}

	protected IncreaseCastSpellLevelEffect(JsonIncreaseCastSpellLevelEffect json)
		: base(json)
	{
		addedSpellLevels = json.addedSpellLevels;
	}

	/// <summary>
	/// Returns this so it can be chained after the constructor.
	/// </summary>
	public IncreaseCastSpellLevelEffect SetAddedSpellLevels(int addedSpellLevels)
	{
		this.addedSpellLevels = addedSpellLevels;
		return this;
	}

	/// <summary>
	/// The stored number is returned unchanged.
	/// </summary>
	public int GetAddedSpellLevels()
	{
		return addedSpellLevels;
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonIncreaseCastSpellLevelEffect(this);
	}
}
