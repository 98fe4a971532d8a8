/*
 * Drains a share of an entity's current mana each tick and deals the same amount as arcane damage
 * credited to the perpetrator. The perpetrator's id defaults to -1 until SetPerpetratorId is
 * called. Stacks, lifetime and the percentage come from the constructor, and both the JSON class
 * and Instantiate carry the perpetrator id along. GetTranslatedDescription builds a localized line
 * from the percentage.
 */
using UnityEngine;

public class ManaBurnEffect : BaseTemporalModifier
{
	private static readonly string I18N_MANA_BURN_EFFECT_DESC_PREFIX = "manaBurn.effect.desc.prefix";

	private static readonly ModifierType[] modTypes = {
		TemporalModifierType.ManaBurned
	};

	private float manaReducePercentage;
	private int perpetratorId;

	public ManaBurnEffect(float manaReducePercentage, int timeToLive, int maxStacks)
		: base(StatusEffect.Id.ManaBurned, timeToLive, maxStacks, ModifierId.ManaBurned)
	{
		this.manaReducePercentage = manaReducePercentage;
		this.perpetratorId = -1;
	}

	protected ManaBurnEffect(JsonBurnManaEffect json) : base(json)
	{
		manaReducePercentage = json.manaReducePercentage;
		perpetratorId = json.perpetratorId;
	}
	
	public ManaBurnEffect SetPerpetratorId(int perpetratorId)
	{
		this.perpetratorId = perpetratorId;
		return this;
	}
	
	public override void TickStacks(Entity entity)
	{
		// Takes a rounded share of current mana: 0.1 of 47 mana is 4.7, giving 5. With no mana the
		// loss is 0, and nothing is drained or damaged.
		int manaLoss =	Mathf.RoundToInt((manaReducePercentage * entity.GetCurrentMana()));
        if (manaLoss > 0)
		{
			Entity burner = GameManager.instance.TryToGetEntity(perpetratorId);
			entity.UseMana(manaLoss);
			entity.ReduceHitPoints(burner, DamageType.Arcane, manaLoss, 0, false, WeaponType.DamageType.NOT_PHYSICAL);
		    GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.MANA_BURN, entity.gameObject);
		}
		// The base tick runs whether or not any mana was burned.
		base.TickStacks(entity);
	}

	public float GetManaReducePercentage()
	{
		return manaReducePercentage;
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

    public override ITemporalModifier Instantiate()
    {
		// Copies the perpetrator too, which the constructor alone would reset to -1.
		ManaBurnEffect modifier = new ManaBurnEffect(manaReducePercentage, timeToLive, maxStacks);
	    modifier.SetPerpetratorId(perpetratorId);
	    return modifier;
    }

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonBurnManaEffect(this);
	}

	public override string GetTranslatedDescription()
	{
		// Joins the prefix text, a space, the percentage formatted by TranslateUtils, then a
		// period and a trailing space.
		string description = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_MANA_BURN_EFFECT_DESC_PREFIX) +
		                     " " + TranslateUtils.FormatAsPercentage(manaReducePercentage) + ". ";
		return description;
	}

	public class JsonBurnManaEffect : JsonBaseTemporalModifier
	{
		public float manaReducePercentage;
		public int perpetratorId;

		public JsonBurnManaEffect() { }

		public JsonBurnManaEffect(ManaBurnEffect modifier) : base(modifier)
		{
			manaReducePercentage = modifier.manaReducePercentage;
			perpetratorId = modifier.perpetratorId;
		}

		public override BaseModifier BuildOriginal()
		{
			return new ManaBurnEffect(this);
		}
	}
}
