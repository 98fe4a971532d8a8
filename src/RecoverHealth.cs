/*
 * Potion that heals by a base amount plus a dice roll times a multiplier, but only when the
 * drinker is below maximum hit points. The tooltip spells out the formula in localized text.
 */
using SmartLocalization;
using UnityEngine;

public class RecoverHealth : BaseDrinkable
{
	private static readonly string I18N_KEY = "recoverHealth";
	private static readonly string SOUND_FOLDER = "Items/Potions/Sounds/HealingPotion";
	public int baseRecover;
	public Dice[] diceRecover;
	public int diceMultiplier;
	private static AudioClip[] effectSounds;

	public RecoverHealth(int id, int baseRecover, Dice[] diceRecover, int diceMultiplier) : base(id, I18N_KEY)
	{
		this.baseRecover = baseRecover;
		this.diceRecover = diceRecover;
		this.diceMultiplier = diceMultiplier;
	}

	public override bool Interact(Entity e)
	{
		// At full health nothing is used, the not-needed message is shown, and false is returned.
		if (e.GetHitPoints() < e.maxHitPoints)
		{
			// Only the dice sum is multiplied. Example: base 5, dice rolling 7 and multiplier 2
			// give 5 + 14 = 19.
			int hpToRecover = baseRecover + Dice.RollSeveral(diceRecover) * diceMultiplier;
			e.RecoverHitPoints(hpToRecover);
			GameManager.instance.audioManager.PlayRandomSFXAt(GetUsageAudio(), e.tile);
			return true;
		}
		else
		{
			e.uiDynamicWorldTextGroup.GenericInform(I18N_NOT_NEEDED_NEEDED);
			return false;
		}
	}

	public override AudioClip[] GetUsageAudio()
	{
		if (effectSounds == null)
		{
			effectSounds = Resources.LoadAll<AudioClip>(SOUND_FOLDER);
		}
		return effectSounds;
	}

	public override string GetToolTip()
	{
		// Produces text shaped like "start5 + [dice] x 2end", mirroring the formula in Interact.
		string description = LanguageManager.Instance.GetTextValue(GetI18NKey() + I18N_DRINKABLE_TOOLTIP_START)
			+ baseRecover + " + [";
		description += Dice.TranslateDices(diceRecover);
		description += "] x " + diceMultiplier + LanguageManager.Instance
			.GetTextValue(GetI18NKey() + I18N_DRINKABLE_TOOLTIP_END);
		return description;
	}
}
