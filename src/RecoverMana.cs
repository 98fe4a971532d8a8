/*
 * Potion that restores mana by a base amount plus dice times a multiplier, but only when current
 * mana is below the current maximum. It plays a random clip, and the tooltip shows the same
 * formula.
 */
using SmartLocalization;
using UnityEngine;

public class RecoverMana : BaseDrinkable
{
	private static readonly string I18N_KEY = "recoverMana";
	private static readonly string SOUND_FOLDER = "Items/Potions/Sounds/ManaPotion";
	public int baseRecover;
	public Dice[] diceRecover;
	public int diceMultiplier;
	private static AudioClip[] effectSounds;

	public RecoverMana(int id, int baseRecover, Dice[] diceRecover, int diceMultiplier) : base(id, I18N_KEY)
	{
		this.baseRecover = baseRecover;
		this.diceRecover = diceRecover;
		this.diceMultiplier = diceMultiplier;
	}

	public override bool Interact(Entity e)
	{
		// With full mana, the not-needed message is shown and false keeps the potion from counting
		// as used.
		if (e.GetCurrentMana() < e.GetCurrentMaxMana())
		{
			// Precedence multiplies the dice sum alone. Base 10, dice 4 and multiplier 3 give 10 +
			// 12 = 22.
			int recoverToRecover = baseRecover + Dice.RollSeveral(diceRecover) * diceMultiplier;
			e.RecoverMana(recoverToRecover, true);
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
		// The base, bracketed dice and multiplier sit between the localized start and end texts.
		string description = LanguageManager.Instance.GetTextValue(GetI18NKey() + I18N_DRINKABLE_TOOLTIP_START) 
			+ baseRecover + " + [";
		description += Dice.TranslateDices(diceRecover);
		description += "] x " + diceMultiplier + LanguageManager.Instance
			.GetTextValue(GetI18NKey()+ I18N_DRINKABLE_TOOLTIP_END);
		return description;
	}
}
