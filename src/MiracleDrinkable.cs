/*
 * Potion whose effect runs as a timed coroutine on the drinker, with that entity's scheduling
 * locked throughout. The drinker gets six 20-turn x1.2 attribute buffs, full health and mana, and
 * arcane threads topped up. Spells are then cast in order as its fate reaches 20, 30, 50 and 80,
 * and a fate buff is added last before scheduling is unlocked.
 */
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

public class MiracleDrinkable : BaseDrinkable
{
	public MiracleDrinkable(int id, string i18nSufix) : base(id, i18nSufix)
	{
	}

	public override bool Interact(Entity e)
	{
		// Interact returns true at once, while the effects keep running over later frames.
		e.StartCoroutine(DoInteraction(e));
		return true;
	}

	private IEnumerator DoInteraction(Entity e)
    {
		int uniqueId = e.GetUniqueId();
		// Keeps this entity from being scheduled while the pauses and casts play out, until the
		// unlock at the end.
		GameManager.instance.entityScheduler.LockShedulling(uniqueId);

		GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.MIRACLE_POTION, e.gameObject);

		yield return new WaitForSeconds(0.3f);
		// Each buff lasts 20, multiplies by 1.2, and uses its own modifier and status id.
		TemporaryChangeAttributesModEffect attributesChange
			= new TemporaryChangeAttributesModEffect(20, Attributes.Strength(), 1.2f, ModifierId.PotionOfTemporaryStrengthIncrease, StatusEffect.Id.PotionOfTemporaryStrengthIncrease);
		e.AddTemporalModifier(attributesChange);
		attributesChange
			= new TemporaryChangeAttributesModEffect(20, Attributes.Agility(), 1.2f, ModifierId.PotionOfTemporaryAgilityIncrease, StatusEffect.Id.PotionOfTemporaryAgilityIncrease);
		e.AddTemporalModifier(attributesChange);
		attributesChange
			= new TemporaryChangeAttributesModEffect(20, Attributes.Constitution(), 1.2f, ModifierId.PotionOfTemporaryConstitutionIncrease, StatusEffect.Id.PotionOfTemporaryConstitutionIncrease);
		e.AddTemporalModifier(attributesChange);
		attributesChange
			= new TemporaryChangeAttributesModEffect(20, Attributes.SpellPower(), 1.2f, ModifierId.PotionOfTemporarySpellPowerIncrease, StatusEffect.Id.PotionOfTemporarySpellPowerIncrease);
		e.AddTemporalModifier(attributesChange);
		attributesChange
			= new TemporaryChangeAttributesModEffect(20, Attributes.Intelligence(), 1.2f, ModifierId.PotionOfTemporaryIntelligenceIncrease, StatusEffect.Id.PotionOfTemporaryIntelligenceIncrease);
		e.AddTemporalModifier(attributesChange);
		attributesChange
			= new TemporaryChangeAttributesModEffect(20, Attributes.Perception(), 1.2f, ModifierId.PotionOfTemporaryPerceptionIncrease, StatusEffect.Id.PotionOfTemporaryPerceptionIncrease);
		e.AddTemporalModifier(attributesChange);

		yield return new WaitForSeconds(0.3f);

		//recover hp
		int recoverAmount = e.maxHitPoints- e.GetHitPoints();
		e.RecoverHitPoints(recoverAmount);
		recoverAmount = e.GetCurrentMaxMana() - e.GetCurrentMana();
		e.RecoverMana(recoverAmount);
		// Capped by the threads not tied up in sustained use. Example: max 10, current 3,
		// sustained 4 gives min(13, 6) = 6.
		e.SetArcaneThreadsAmount(Mathf.Min(e.GetArcaneThreadsAmount() + e.maxArcaneThreads, e.maxArcaneThreads - e.GetSustainedArcaneThreadsUsed()));
		//if fate is 20 or more then cast a frost nova
		int entityFate = e.GetCurrentAttributes().fate;
		if (entityFate >= 20)
        {
			yield return new WaitForSeconds(0.3f);
			// Each cast is wrapped so a failing spell only logs its message and the sequence still
			// reaches the unlock.
			try
			{
				// The cast level is ceil(fate * 0.1) + 2, so fate 35 gives ceil(3.5) + 2 = 6.
				SpellRepository.FrostNova.DoSpellCastAsIf(e, e.tile, Mathf.CeilToInt(e.GetCurrentAttributes().fate * 0.1f) + 2, true);
			}
			catch(System.Exception exception)
            {
				Debug.LogError(exception.Message);
            }
        }
		//if fate is 30 or more then cast a magic missile
		if (entityFate >= 30)
		{
			yield return new WaitForSeconds(1f);
			try
			{
				SpellRepository.MagicMissiles.DoSpellCastAsIf(e, e.tile, Mathf.CeilToInt(e.GetCurrentAttributes().fate * 0.1f) + 2, true);
			}
			catch (System.Exception exception)
			{
				Debug.LogError(exception.Message);
			}
		}
		//if fate is 50 or more then spawn mini elemental
		if (entityFate >= 50)
		{
			yield return new WaitForSeconds(1f);
			try
			{
				SpellRepository.SummonLesserElementals.DoSpellCastAsIf(e, e.tile, Mathf.CeilToInt(e.GetCurrentAttributes().fate * 0.1f) + 2, true);
			}
			catch (System.Exception exception)
			{
				Debug.LogError(exception.Message);
			}
		}
		//if fate is 80 or more then raise mini skeleton
		if (entityFate >= 80)
		{
			yield return new WaitForSeconds(0.3f);
			try
			{
				SpellRepository.RaiseLesserUndead.DoSpellCastAsIf(e, e.tile, Mathf.CeilToInt(e.GetCurrentAttributes().fate * 0.1f) + 2, true);
			}
			catch (System.Exception exception)
			{
				Debug.LogError(exception.Message);
			}
		}

		// Added after the casts so neither the thresholds nor the spell levels include the 1.2
		// fate buff.
		attributesChange	// KEEP AT THE END
			= new TemporaryChangeAttributesModEffect(20, Attributes.Fate(), 1.2f, ModifierId.PotionOfTemporaryFateIncrease, StatusEffect.Id.PotionOfTemporaryFateIncrease);
		e.AddTemporalModifier(attributesChange);

		GameManager.instance.entityScheduler.UnlockShedulling(uniqueId);
    }

	public override AudioClip[] GetUsageAudio()
	{
		return null;
	}

	public override string GetToolTip()
	{
		string description = LanguageManager.Instance.GetTextValue(GetI18NKey() + I18N_DRINKABLE_TOOLTIP_START);
		return description;
	}
}
