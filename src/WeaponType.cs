/*
 * Defines every weapon type as a static instance with its set of damage categories, a main
 * category, a critical damage bonus and a disarm factor, and registers each one in a lookup by id
 * as it is built. Callers get a type either through the static fields or through GetById. A
 * wielder's temporal damage-type-changing effect can override the reported categories and main
 * category at query time without changing the stored values. Equality and hashing go by id alone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

[Serializable]
public class WeaponType
{
	/// <summary>
	/// Prefix for the per-type localization key, e.g. "weapon.type.DAGGER".
	/// </summary>
	private static readonly string I18N_WEAPON_TYPE = "weapon.type.";
	
	public readonly WeaponType.Id id;
	/// <summary>
	/// Shared by every wielder of this type; GetDamageTypes hands out this same set when no
	/// override applies, so callers must not modify it.
	/// </summary>
	private HashSet<WeaponType.DamageType> damgeTypes;
	private WeaponType.DamageType mainDamageType;
	/// <summary>
	/// Defaults to 0; only positive values are shown in the descriptive text.
	/// </summary>
	private float criticalDamageBonusAdditive;
	/// <summary>
	/// Defaults to 1; the instances below range from 0 for PHYSICAL and CLAW to 1.2.
	/// </summary>
	private float disarmModifer;
	
	private string weaponTypeI18N;

	/// <summary>
	/// Each id has a matching instance below, so GetById succeeds for all of them; a new id needs
	/// its own instance or GetById throws KeyNotFoundException.
	/// </summary>
	public enum Id
	{
		DAGGER,
		SHORT_SWORD,
		LONG_SWORD,
		SCIMITAR,
		HAND_AXE,
		BATTLE_AXE,
		FLAIL,
		HALBERD,
		MORNING_STAR,
		WAR_HAMMER,
		
		BOW,
		CROSSBOW,

		PHYSICAL,
		SPEAR,
		STAFF,
		BROAD_SWORD,
		SICKLE,
		TRIDENT,
		CLUB,
		SLING,
		GUN,
		SPIKED_CLUB,
		CLAW
	}

	/// <summary>
	/// Categories a weapon can deal; damage-changing effects return NOT_DEFINED to mean no
	/// replacement.
	/// </summary>
	public enum DamageType
	{
		RANGED,
		MELEE,
		BLUNT,
		PIERCING,
		SLASHING,
		MAGIC,
		NOT_PHYSICAL,
		NOT_DEFINED
	}
		
	/// <summary>
	/// Private, so the instances below are the only ones; each registers itself, so a second
	/// instance with an existing id throws from Dictionary.Add during static initialization.
	/// </summary>
	private WeaponType (WeaponType.Id id, WeaponType.DamageType[] damageTypes, WeaponType.DamageType mainDamageType)
	{
		this.id = id;
		this.mainDamageType = mainDamageType;
		this.damgeTypes = new HashSet<DamageType> (damageTypes);
		// Created here so registration works wherever the byId declaration sits relative to the
		// instances, since static initializers run in textual order.
		if (byId == null)
		{
			byId = new Dictionary<Id, WeaponType>();
		}
		byId.Add (id, this);
		this.criticalDamageBonusAdditive = 0;
		this.disarmModifer = 1;
		this.weaponTypeI18N = I18N_WEAPON_TYPE + this.id.ToString();
	}

	/// <summary>
	/// Returns this so the setters can be chained onto a constructor call in a static initializer.
	/// </summary>
	public WeaponType SetCriticalDamageBonusAdditive(float criticalDamageBonusAdditive)
	{
		this.criticalDamageBonusAdditive = criticalDamageBonusAdditive;
		return this;
	}

	public WeaponType SetDisarmModifier (float disarmModifer)
	{
		this.disarmModifer = disarmModifer;
		return this;
	}

	/// <summary>
	/// Checks only the stored set and ignores any wielder effect, unlike GetDamageTypes.
	/// </summary>
	public bool DoesDamageType(WeaponType.DamageType type)
	{
		return damgeTypes.Contains(type);
	}

	/// <summary>
	/// A null wielder, or one without a damage-changing temporal modifier, gets the stored set.
	/// </summary>
	public HashSet<DamageType> GetDamageTypes(Entity wielder)
	{
		if (wielder == null || !wielder.HasTemporalModifier(TemporalModifierType.ChangesDamageType))
		{
			return damgeTypes;
		}
		IChangesDamageType statusEffect = null;
		// Takes the first modifier of that kind that implements IChangesDamageType; later ones are
		// ignored.
		foreach (var keyAndValue in wielder.GetTemporalModifiersByType(TemporalModifierType.ChangesDamageType))
		{
			statusEffect = keyAndValue.Value as IChangesDamageType;
			if (statusEffect != null)
			{
				break;
			}
		}
		if (statusEffect != null)
		{
			var type = statusEffect.GetNewDamageType();
			// NOT_DEFINED means the effect replaces nothing, so the stored set stands.
			if (type == WeaponType.DamageType.NOT_DEFINED)
			{
				return damgeTypes;
			}
			// The replacement set comes from the effect, not from this type.
			return statusEffect.GetDamageTypes();
		}
		// Reached when none of the modifiers implements the interface.
		return damgeTypes;
	}

	public float DisarmModifier()
	{
		return this.disarmModifer;
	}

	/// <summary>
	/// Asks without a wielder, so effects are never applied.
	/// </summary>
	public WeaponType.DamageType GetMainDamageType()
	{
		return GetMainDamageType(null);
	}

	public WeaponType.DamageType GetMainDamageType(Entity wielder)
	{
		if (wielder == null || !wielder.HasTemporalModifier(TemporalModifierType.ChangesDamageType))
		{
			return mainDamageType;
		}
		IChangesDamageType statusEffect = null;
		foreach (var keyAndValue in wielder.GetTemporalModifiersByType(TemporalModifierType.ChangesDamageType))
		{
			statusEffect = keyAndValue.Value as IChangesDamageType;
			if (statusEffect != null)
			{
				break;
			}
		}
		if (statusEffect != null)
		{
			var type = statusEffect.GetNewDamageType();
			if (type == WeaponType.DamageType.NOT_DEFINED)
			{
				return mainDamageType;
			}
			// Returns the effect's new type directly, while GetDamageTypes returns the effect's
			// full set in the same case.
			return type;
		}
		return mainDamageType;
	}

	/// <summary>
	/// Filled as a side effect of each constructor call.
	/// </summary>
	private static Dictionary<Id, WeaponType> byId;

	/// <summary>
	/// Throws KeyNotFoundException for an id with no instance.
	/// </summary>
	public static WeaponType GetById (WeaponType.Id id)
	{
		return byId [id];
	}

	/// <summary>
	/// Highest critical bonus of all types (1) and a disarm factor of 0.2; SHORT_SWORD is the only
	/// other type with a critical bonus.
	/// </summary>
	public static readonly WeaponType DAGGER = new WeaponType (
		WeaponType.Id.DAGGER, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE,
			WeaponType.DamageType.PIERCING
		}, WeaponType.DamageType.PIERCING
	).SetCriticalDamageBonusAdditive(1f).SetDisarmModifier(0.2f);

	/// <summary>
	/// Keeps the defaults: no critical bonus and a disarm factor of 1.
	/// </summary>
	public static readonly WeaponType SPEAR = new WeaponType (
		WeaponType.Id.SPEAR, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE,
			WeaponType.DamageType.PIERCING
		}, WeaponType.DamageType.PIERCING
	);

	public static readonly WeaponType SHORT_SWORD = new WeaponType (
		WeaponType.Id.SHORT_SWORD, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE,
			WeaponType.DamageType.PIERCING
		}, WeaponType.DamageType.PIERCING
	).SetCriticalDamageBonusAdditive(0.5f).SetDisarmModifier(0.4f);

	public static readonly WeaponType LONG_SWORD = new WeaponType (
		WeaponType.Id.LONG_SWORD, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE, 
			WeaponType.DamageType.SLASHING
		}, WeaponType.DamageType.SLASHING
	).SetDisarmModifier(0.8f);
	
	public static readonly WeaponType SCIMITAR = new WeaponType (
		WeaponType.Id.SCIMITAR, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE,
			WeaponType.DamageType.SLASHING
		}, WeaponType.DamageType.SLASHING
	).SetDisarmModifier(0.8f);	

	public static readonly WeaponType HAND_AXE = new WeaponType (
		WeaponType.Id.HAND_AXE, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE, 
			WeaponType.DamageType.SLASHING
		}, WeaponType.DamageType.SLASHING
	).SetDisarmModifier(0.6f);

	public static readonly WeaponType BATTLE_AXE = new WeaponType (
		WeaponType.Id.BATTLE_AXE, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE, 
			WeaponType.DamageType.SLASHING
		}, WeaponType.DamageType.SLASHING
	).SetDisarmModifier(1.2f);

	public static readonly WeaponType FLAIL = new WeaponType (
		WeaponType.Id.FLAIL, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE, 
			WeaponType.DamageType.BLUNT
		}, WeaponType.DamageType.BLUNT
	);

	public static readonly WeaponType HALBERD = new WeaponType (
		WeaponType.Id.HALBERD, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE, 
			WeaponType.DamageType.SLASHING
		}, WeaponType.DamageType.SLASHING
	);

	/// <summary>
	/// Deals both blunt and piercing but reports blunt as its main category; SPIKED_CLUB is set up
	/// the same way.
	/// </summary>
	public static readonly WeaponType MORNING_STAR = new WeaponType (
		WeaponType.Id.MORNING_STAR, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE, 
			WeaponType.DamageType.BLUNT, 
			WeaponType.DamageType.PIERCING
		}, WeaponType.DamageType.BLUNT
	);

	public static readonly WeaponType WAR_HAMMER = new WeaponType (
		WeaponType.Id.WAR_HAMMER, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE, 
			WeaponType.DamageType.BLUNT
		}, WeaponType.DamageType.BLUNT
	).SetDisarmModifier(1.2f);

	public static readonly WeaponType BOW = new WeaponType (
		WeaponType.Id.BOW, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.RANGED, 
			WeaponType.DamageType.PIERCING
		}, WeaponType.DamageType.PIERCING
	).SetDisarmModifier(0.5f);

	public static readonly WeaponType SLING = new WeaponType (
		WeaponType.Id.SLING, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.RANGED, 
			WeaponType.DamageType.PIERCING
		}, WeaponType.DamageType.PIERCING
	).SetDisarmModifier(0.5f);

	public static readonly WeaponType CROSSBOW = new WeaponType (
		WeaponType.Id.CROSSBOW, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.RANGED, 
			WeaponType.DamageType.PIERCING
		}, WeaponType.DamageType.PIERCING
	).SetDisarmModifier(0.5f);

	/// <summary>
	/// Disarm factor 0, shared only with CLAW.
	/// </summary>
	public static readonly WeaponType PHYSICAL = new WeaponType (
		WeaponType.Id.PHYSICAL, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE, 
			WeaponType.DamageType.BLUNT
		}, WeaponType.DamageType.BLUNT
	).SetDisarmModifier(0f);

	public static readonly WeaponType CLAW = new WeaponType (
		WeaponType.Id.CLAW, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE, 
			WeaponType.DamageType.SLASHING
		}, WeaponType.DamageType.SLASHING
	).SetDisarmModifier(0f);
	
	/// <summary>
	/// The only type with MAGIC, paired with RANGED.
	/// </summary>
	public static readonly WeaponType STAFF = new WeaponType (
		WeaponType.Id.STAFF, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.RANGED, 
			WeaponType.DamageType.MAGIC
		}, WeaponType.DamageType.MAGIC
	).SetDisarmModifier(0.5f);

	public static readonly WeaponType BROAD_SWORD = new WeaponType (
		WeaponType.Id.BROAD_SWORD, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE, 
			WeaponType.DamageType.SLASHING
		}, WeaponType.DamageType.SLASHING
	).SetDisarmModifier(1.2f);

	public static readonly WeaponType SICKLE = new WeaponType (
		WeaponType.Id.SICKLE, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE, 
			WeaponType.DamageType.SLASHING
		}, WeaponType.DamageType.SLASHING
	);

	public static readonly WeaponType TRIDENT = new WeaponType (
		WeaponType.Id.TRIDENT, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE, 
			WeaponType.DamageType.PIERCING
		}, WeaponType.DamageType.PIERCING
	);

	public static readonly WeaponType CLUB = new WeaponType (
		WeaponType.Id.CLUB, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE, 
			WeaponType.DamageType.BLUNT
		}, WeaponType.DamageType.BLUNT
	);

	public static readonly WeaponType SPIKED_CLUB = new WeaponType (
		WeaponType.Id.SPIKED_CLUB, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.MELEE, 
			WeaponType.DamageType.BLUNT, 
			WeaponType.DamageType.PIERCING
		}, WeaponType.DamageType.BLUNT
	);
	
	public static readonly WeaponType GUN = new WeaponType (
		WeaponType.Id.GUN, 
		new WeaponType.DamageType[] { 
			WeaponType.DamageType.RANGED, 
			WeaponType.DamageType.PIERCING
		}, WeaponType.DamageType.PIERCING
	).SetDisarmModifier(0.5f);

	public override string ToString ()
	{
		return String.Format ("Weapon type: " + id + ". Damage types: " + damgeTypes);
	}

	/// <summary>
	/// Two instances match when their ids match, consistent with GetHashCode.
	/// </summary>
	public override bool Equals (object obj)
	{
		WeaponType target = obj as WeaponType;
		return target != null && target.id == id;
	}

	public override int GetHashCode ()
	{
		return id.GetHashCode();
	}

	public float GetCriticalDmgBonusAdditive ()
	{
		return criticalDamageBonusAdditive;
	}
	
	private static readonly string I18N_WEAPON_TYPE_PREFIX = "weapon.type.prefix";
	private static readonly string I18N_WEAPON_TYPE_CRIT_DAMAGE_BONUS = "weapon.type.crit.damage.bonus.old";

	/// <summary>
	/// Joins the prefix text and the type's own name, then adds the critical bonus text only when
	/// it is above 0, e.g. SHORT_SWORD appends 0.5 formatted as a percentage while LONG_SWORD shows
	/// just the name.
	/// </summary>
	public string GetWeaponTypeDescriptiveInfo ()
	{
		var descriptiveInfo = string.Empty;
		descriptiveInfo += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_WEAPON_TYPE_PREFIX);
		descriptiveInfo += SmartLocalization.LanguageManager.Instance.GetTextValue(weaponTypeI18N);
		if (this.criticalDamageBonusAdditive > 0)
		{
			descriptiveInfo += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_WEAPON_TYPE_CRIT_DAMAGE_BONUS) + " " + TranslateUtils.FormatAsPercentage(this.criticalDamageBonusAdditive);
		}
		return descriptiveInfo;
	}
	
	/// <summary>
	/// Only the localized type name, without the prefix or bonus text.
	/// </summary>
	public string GetWeaponType ()
	{
		return SmartLocalization.LanguageManager.Instance.GetTextValue(weaponTypeI18N);
	}
}
