/*
 * Potion that puts out fire on the drinker. If nothing was burning, it freezes the drinker for a
 * short time unless the drinker is immune to ice.
 */
using SmartLocalization;
using UnityEngine;

public class QuelchFire : BaseDrinkable
{
	/// <summary>
	/// The static I18N_KEY is initialized before any instance constructor runs, so its later
	/// position in the class is fine.
	/// </summary>
	public QuelchFire(int id) : base(id, I18N_KEY)
	{
	}

	private static readonly string I18N_KEY = "quelchFire";
	private static readonly string I18N_BLOOD_FREEZED = "quelchFire.blood.freeze";
	private static readonly string I18N_FIRE_STOPPED = "fire.stopped";
	private static readonly string SOUND_FOLDER = "Items/Potions/Sounds/QuelshFire";

	private static AudioClip[] effectSounds;

	public override bool Interact(Entity e)
	{
		bool result = e.RemoveTemporalModifiers(TemporalModifierType.OnFire, StatusEffect.Id.OnFire);
		// The sound plays whether or not fire was removed.
		GameManager.instance.audioManager.PlayRandomSFXAt(GetUsageAudio(), e.tile);
		if (!result)
		{
			if (!e.IsImmuneTo(DamageType.Id.Ice))
            {
				// The duration is 1 plus a d4 roll, and the freeze's initial effect is shown on
				// the drinker's tile.
				FreezeEffect freezed = new FreezeEffect(1 + Dice.d4.Roll(), ModifierId.FreezedModifier);
				freezed.DoInitialFX(e.tile);
				e.AddTemporalModifier(freezed);
				e.uiDynamicWorldTextGroup.GenericInform(I18N_BLOOD_FREEZED);
			}
		}
		else
		{
			e.uiDynamicWorldTextGroup.GenericInform(I18N_FIRE_STOPPED);
		}
		// False means the potion was not needed, even when the freeze was applied.
		return result;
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
		string description = LanguageManager.Instance.GetTextValue(GetI18NKey() + I18N_DRINKABLE_TOOLTIP_START);
		return description;
	}
}
