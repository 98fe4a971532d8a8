/*
 * Shields an entity by paying for incoming damage with mana, at baseHPShieldedPerManaPoint hit
 * points per point. SetUp attaches the water shield effect, keeps the callback it returns and, for
 * a player, shows the mana bar. ChangeDamageRecieved spends mana, returns the damage left over,
 * reports what was absorbed, signals the callback and then ticks. TickStacks lets the base
 * countdown run only once mana falls below 1, and OnLastTick calls the callback with true. The
 * JSON constructor restores only the rate and leaves the callback unset until SetUp runs.
 */
using System;
using UnityEngine;

/*
 * Absorbs damage using mana points
 */
public class WaterShieldEffect : BaseTemporalModifier, IChangeDamageRecievedEffect, IEffectHasLoadSetup
{
	private static readonly string I18N_ABSORBED_SUFIX = "absorbed.damage.sufix";
	private static readonly string I18N_DAMAGE = "damage";
	private static readonly string I18N_SHIELD_DESTROYED = "shield.destroyed";

	private static readonly ModifierType[] modTypes = { TemporalModifierType.ChangeDamageRecieved};

	float baseHPShieldedPerManaPoint;
	Action<bool> OnHitAction;

	public WaterShieldEffect(ModifierId modifierId, float baseHPShieldedPerManaPoint, Entity entity) : base(StatusEffect.Id.WaterShield, 1, 1, modifierId)
	{
		this.baseHPShieldedPerManaPoint = baseHPShieldedPerManaPoint;
		SetUp(entity);
		this.isManaSustainer = true;
	}

	protected WaterShieldEffect(JsonWaterShieldEffect json) : base(json)
	{
		this.baseHPShieldedPerManaPoint = json.baseHPShieldedPerManaPoint;
	}

	public void SetUp(Entity e)
	{
		if (e != null)
		{
			this.OnHitAction = GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.WATER_SHIELD_FX, e.gameObject);
			if(e is Player p)
            {
				p.ShowManaBar();
				p.currentlyEquiped.AvoidSpecialUIManaChecks();
            }
		}
		else
		{
			UnityEngine.Debug.LogWarning("Entity was null during setup!");
		}
	}

	public override void TickStacks(Entity entity)
	{
		if(entity.GetCurrentMana() < 1)
        {
			base.TickStacks(entity);
        }
	}

	public override void OnLastTick(Entity entity)
	{
		base.OnLastTick(entity);
		if(OnHitAction!=null)
		{
			OnHitAction.Invoke(true);
		}
	}

	public float ChangeDamageRecieved(Entity entity, Entity attacker, float damage, DamageType damageType, out bool ignoreMessasge)
	{
		ignoreMessasge = false;
		string textDamageAbsorbed = String.Empty;

		int currManaPoints = entity.GetCurrentMana();
		// Example: 10 mana at 2 HP per point can absorb up to 20 damage.
		int maxDamageAbsorbable = Mathf.RoundToInt(currManaPoints * baseHPShieldedPerManaPoint);

		if (maxDamageAbsorbable - damage >= 0)
		{
			// Damage 15 costs Mathf.RoundToInt(7.5) = 8 mana and is reduced to 0. A hit of 0.4
			// rounds to 0 mana, so Max raises it to 1, and every absorbed hit costs at least one
			// point.
			int manaPointsToUse = Mathf.Max(1, Mathf.RoundToInt(damage / baseHPShieldedPerManaPoint));
			entity.UseMana(manaPointsToUse);

			textDamageAbsorbed += " " + Mathf.RoundToInt(damage) + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DAMAGE) + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_ABSORBED_SUFIX);
			entity.uiDynamicWorldTextGroup.GenericInformValue(textDamageAbsorbed, Color.cyan);
			// Set only on full absorption, telling the caller not to show its own damage message.
			ignoreMessasge = true;
			damage = 0;
		}
		else
		{
			// Damage 25 against a 20-point limit spends all 10 mana and returns 5, along with a
			// shield destroyed message.
			entity.UseMana(currManaPoints);

			textDamageAbsorbed += " " + maxDamageAbsorbable + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DAMAGE) + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_ABSORBED_SUFIX);
			entity.uiDynamicWorldTextGroup.GenericInformValue(textDamageAbsorbed, Color.cyan);
			entity.uiDynamicWorldTextGroup.GenericInform(I18N_SHIELD_DESTROYED, Color.cyan);
			damage -= maxDamageAbsorbable;
		}

		// The callback gets false only while mana remains; its true call comes from OnLastTick.
		if (OnHitAction != null && entity.GetCurrentMana() > 0)
		{
			OnHitAction.Invoke(false);
		}
		// Ticking after spending mana lets a hit that empties the pool start the base countdown at
		// once.
		TickStacks(entity);
		entity.UpdateRendersAndUI();
		return damage;
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ITemporalModifier Instantiate()
	{
		// Passes a null entity, so SetUp only logs a warning and the copy has no effect or
		// callback attached.
		return new WaterShieldEffect(this.modifierId, this.baseHPShieldedPerManaPoint, null);
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonWaterShieldEffect(this);
	}

	public class JsonWaterShieldEffect : JsonBaseTemporalModifier
	{
		public float baseHPShieldedPerManaPoint;

		public JsonWaterShieldEffect()
		{
		}

		public JsonWaterShieldEffect(WaterShieldEffect modifier) : base(modifier)
		{
			baseHPShieldedPerManaPoint = modifier.baseHPShieldedPerManaPoint;
		}
		public override BaseModifier BuildOriginal()
		{
			return new WaterShieldEffect(this);
		}
	}

}
