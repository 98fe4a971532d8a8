/*
 * Potion that removes freezing from the drinker. If nothing was frozen, it sets the drinker on
 * fire unless the drinker is immune to fire, mirroring the fire-quenching potion.
 */
using SmartLocalization;
using UnityEngine;

public class Unfreeze : BaseDrinkable
{
	private static readonly string I18N_KEY = "unFreeze";
	private static readonly string I18N_ON_FIRE = "unFreeze.on.fire";
	private static readonly string I18N_UN_FREEZED = "unFreezed";
	private static readonly string SOUND_FOLDER = "Items/Potions/Sounds/Unfreeze";

	private static AudioClip[] effectSounds;

	public Unfreeze(int id) : base(id, I18N_KEY)
	{
	}

	public override bool Interact(Entity e)
	{
		// Removes by status effect id alone, with no modifier type given.
		bool result = e.RemoveTemporalModifiersByStatusEffect(StatusEffect.Id.Freezed);
		GameManager.instance.audioManager.PlayRandomSFXAt(GetUsageAudio(), e.tile);
		if (!result)
		{
			if (!e.IsImmuneTo(DamageType.Id.Fire))
            {
				// The backfire fire damage comes from the d2 dice with X(1), plus the two 1
				// arguments.
				ITemporalModifier temporalModifier = new OnFireEffect(StatusEffect.Id.OnFire,
					Dice.d2.X(1), 1, 1, ModifierId.OnFire);
				e.AddTemporalModifier(temporalModifier);
				e.uiDynamicWorldTextGroup.GenericInform(I18N_ON_FIRE);
			}
		}
		else
		{
			e.uiDynamicWorldTextGroup.GenericInform(I18N_UN_FREEZED);
		}
		// False when nothing was frozen, even if the drinker was then set on fire.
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
