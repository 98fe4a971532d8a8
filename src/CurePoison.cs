/*
 * Potion that removes poison health-change modifiers from the drinker. It plays a sound when
 * something was removed and shows a not-needed message otherwise.
 */
using SmartLocalization;
using UnityEngine;

public class CurePoison : BaseDrinkable
{
	private static readonly string I18N_KEY = "curePoison";
	private static readonly string SOUND_FOLDER = "Items/Potions/Sounds/CurePoison";

	private static AudioClip[] effectSounds;

	public CurePoison(int id) : base(id, I18N_KEY)
	{
	}

	public override bool Interact(Entity e)
	{
		// The result is false when no poisoned modifier was present, and Interact passes that
		// result on unchanged.
		bool result = e.RemoveTemporalModifiers(TemporalModifierType.ChangeHealthEffect, StatusEffect.Id.Poisoned);

		if (result)
		{
			GameManager.instance.audioManager.PlayRandomSFXAt(GetUsageAudio(), e.tile);
		}
		else
		{
			e.uiDynamicWorldTextGroup.GenericInform(I18N_NOT_NEEDED_NEEDED);
		}
		return result;
	}

	/// <summary>
	/// Clips load once from Resources into a static array shared by all CurePoison instances.
	/// </summary>
	public override AudioClip[] GetUsageAudio()
	{
		if(effectSounds == null)
        {
			effectSounds = Resources.LoadAll<AudioClip>(SOUND_FOLDER);
		}
		return effectSounds;
	}

	public override string GetToolTip()
	{
		string description = LanguageManager.Instance.GetTextValue(GetI18NKey() + I18N_DRINKABLE_TOOLTIP_START);
		return description;
	}
}
