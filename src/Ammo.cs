/*
 * Models a stack of ranged-weapon ammunition as an Item whose count, bonus damage and bonus to-hit
 * travel together through cloning, saving and display. A template is built with the public
 * constructor, and instances get their count from RandomizeStats or SetAmmoAmount. Clone copies
 * every ammo field through CopyInto. Saving goes through JsonAmmo, which stores the weapon type as
 * an id and rebuilds the object through the protected constructor. Equals and GetHashCode ignore
 * the count, so Add can merge two stacks that differ only in size, while weight and gold value
 * scale with the count.
 */
using System;
using UnityEngine;
using SmartLocalization;
using System.Collections.Generic;

public class Ammo : Item, IDraggable
{
	/// <summary>
	/// Shared by every Ammo instance; SurvivedImpact adds the user's recovery bonus to it.
	/// </summary>
	protected static float chanceOfSurvivingImpact  				= 0.3f;

	/// <summary>
	/// The two older keys feed GetTranslatedDescription, the two newer ones the detailed
	/// information panel.
	/// </summary>
	protected static readonly string I18N_AMMO_PLUS_DAMAGE_OLD      = "ammo.plusDamage";
	protected static readonly string I18N_AMMO_PLUS_TO_HIT_MODIFIER_OLD = "ammo.plusToHitIncrease";
	protected static readonly string I18N_AMMO_PLUS_DAMAGE          = "uiCharacterInfo.label.averageRangedDamage";
	protected static readonly string I18N_AMMO_PLUS_TO_HIT_MODIFIER = "item.modifier.toHitModifier";
	private static readonly string I18N_USED_FOR               = "ammo.used.for.";

    protected int plusDamage;
    protected int plusToHitRating;
    /// <summary>
    /// Not set by the public constructor, so a freshly built template holds 0 until RandomizeStats
    /// or SetAmmoAmount runs.
    /// </summary>
    protected int ammoAmount;
    protected WeaponType rangedWeaponTypeOfAmmo;
    protected BaseSpecialEffect.Id fxId;
	/// <summary>
	/// Used only by RandomizeStats: a normal draw with mean 35 and deviation 10, clamped to 1..999.
	/// </summary>
	protected int maxAcceptedAmmoAmmount = 999;
	protected int avgAmmoAmmount = 35;
	protected float ammoGenerationSD = 10f;

	/// <summary>
	/// Serialized form; the weapon type is kept as its id and resolved again through
	/// WeaponType.GetById when loading.
	/// </summary>
	public class JsonAmmo : Item.JsonItem {
		public int plusDamage;
		public int plusToHitRating;
		public int ammoAmount;
		public WeaponType.Id rangedWeaponTypeOfAmmoId;
		public BaseSpecialEffect.Id fxId;

		public JsonAmmo( Ammo ammo ) : base(ammo) {
			if (ammo != null) {
				plusDamage = ammo.plusDamage;
				plusToHitRating = ammo.plusToHitRating;
				ammoAmount = ammo.ammoAmount;
				rangedWeaponTypeOfAmmoId = ammo.rangedWeaponTypeOfAmmo.id;
				fxId = ammo.fxId;
			}
		}

		/// <summary>
		/// Rebuilds an Ammo, not a plain Item, through the protected Ammo constructor.
		/// </summary>
		public override Item BuildOriginal ()
		{
			Ammo ret = new Ammo (this);
			return ret;

		}

	}

	public Ammo( int itemTemplateId, string i18nKey, string resourceName, int plusDamage, int plusToHitRating, WeaponType.Id rangedWeaponTypeOfAmmoId, BaseSpecialEffect.Id fxId) : base( itemTemplateId, i18nKey, ItemType.Ammo , resourceName) { 
        this.plusDamage = plusDamage;
        this.plusToHitRating = plusToHitRating;
        this.rangedWeaponTypeOfAmmo = WeaponType.GetById (rangedWeaponTypeOfAmmoId);
        this.fxId = fxId;
    }

	public Ammo() : base() {	
	}

	protected Ammo(JsonAmmo jsonAmmo) : base(jsonAmmo) {
		plusDamage = jsonAmmo.plusDamage;
		plusToHitRating = jsonAmmo.plusToHitRating;
		ammoAmount = jsonAmmo.ammoAmount;
		fxId = jsonAmmo.fxId;
		rangedWeaponTypeOfAmmo = WeaponType.GetById(jsonAmmo.rangedWeaponTypeOfAmmoId);
	}

	public override void RandomizeStats( int complexityLevel)
	{
		base.RandomizeStats (complexityLevel);

		// Example: a draw of 47.6 rounds to 48, and a draw of -3.2 is clamped to 1 before
		// rounding, so the count set here is at least 1.
		ammoAmount = Mathf.RoundToInt(Mathf.Clamp( RandomFromDistribution.RandomNormalDistribution(avgAmmoAmmount, ammoGenerationSD) ,1, maxAcceptedAmmoAmmount)); 
	}

	/// <summary>
	/// Gun shots show an instant effect on the shooter's tile and, if a target exists, the hit
	/// effect on it; any other effect id becomes a projectile from the tile to the target that
	/// carries the hit effect.
	/// </summary>
	public void PlayFX( Tile from, GameObject target, BaseSpecialEffect.Id onHitFX, bool noSound) {
		if (fxId == BaseSpecialEffect.Id.GUN_SHOT) {
			GameManager.instance.fxManager.CreateFXAt (fxId, from.transform.position, noSound);
			if (target != null) {
				GameManager.instance.fxManager.CreateFXAt (onHitFX, target.transform.position);
			}
		} else {
			GameManager.instance.fxManager.CreateProjectilFXAt (fxId , from, target, null, onHitFX, noSound );
		}
	}

	public override bool IsEquipable(){
		return true;
	}

    public bool SurvivedImpact(Entity ammoUser)
    {
		// Random.value lies in 0..1, so a 0.2 bonus gives a total of 0.5 and about a 50% chance; a
		// total above 1 always survives.
		float increasedChanceOfRecovery = ModifiersUtils.GetValueToAddForFloats (ammoUser, ammoUser.GetFixedModifiers (FixedModifierType.IncreasedAmmoRecoverChance));
        return UnityEngine.Random.value < chanceOfSurvivingImpact + increasedChanceOfRecovery;
    }

	public int GetPlusToHitRating() {
		return plusToHitRating;
	}

	public int GetPlusDamage()
	{
		return plusDamage;
	}

    public float GetAvgDamage()
    {
        return GetPlusDamage();
    }

    public int GetAmmoAmount()
    {
        return ammoAmount;
    }

    public void SetAmmoAmount(int amount)
	{
		ammoAmount = amount;
	}

	/// <summary>
	/// Adds the other stack's count only when Equals holds, which compares template, modifiers,
	/// plusDamage and plusToHitRating but not the count; otherwise nothing changes.
	/// </summary>
	public void Add(Ammo ammo)
	{
		//guarantees the ammos are equal
		if (this.Equals(ammo))
		{
			ammoAmount += ammo.ammoAmount;
		}
	}

	public void RemoveAllAmmo() {
		ammoAmount = 0;
	}

    /// <summary>
    /// Pre-decrement: a count of 3 becomes 2 and 2 is returned; nothing here stops the count going
    /// below zero.
    /// </summary>
    public int DecAmount()
    {
        return --ammoAmount;
    }

	/// <summary>
	/// Example: a per-unit value of 40 with 35 rounds gives 1400; an empty stack is worth 0.
	/// </summary>
	public override int GetItemGoldValue () {
		int baseValue = base.GetItemGoldValue ();
		return baseValue * GetAmmoAmount ();
	}


	/// <summary>
	/// Throws ArgumentException for a non-Ammo recipient; the weapon type object is shared, not
	/// duplicated, and the base copy runs last.
	/// </summary>
	public override void CopyInto (Item recipient)
	{
		Ammo recipientAmmo = recipient as Ammo;
		if (recipientAmmo == null) {
			throw new ArgumentException ("target is not Ammo");
		}
		recipientAmmo.plusDamage = plusDamage;
		recipientAmmo.plusToHitRating = plusToHitRating;
		recipientAmmo.ammoAmount = ammoAmount;
		recipientAmmo.rangedWeaponTypeOfAmmo = rangedWeaponTypeOfAmmo;
		recipientAmmo.fxId = fxId;
		base.CopyInto (recipientAmmo);
	}

	/// <summary>
	/// Uses the parameterless Ammo constructor and then CopyInto, so every ammo field reaches the
	/// clone.
	/// </summary>
	public override Item Clone ()
	{
		return Item.DeepCopy (this);
	}
		
	public override String GetTranslatedName()
    {
		// Example: 20 rounds with plusDamage 2 and plusToHitRating -1 give "20 <name>s ( +2, -1)";
		// only counts above 1 get the plural s.
		string translatedName = (ammoAmount + " " + GetItemNameOnly ()) + (ammoAmount > 1 ? "s ( " : " ( ") ;
		if (plusDamage == 0) {
			translatedName += plusDamage;
		} else if (plusDamage > 0) {
			translatedName += "+" + plusDamage;
		} else {
			translatedName += plusDamage;
		}
		translatedName += ", ";
		if (plusToHitRating == 0) {
			translatedName += plusToHitRating;
		} else if (plusToHitRating > 0) {
			translatedName += "+" + plusToHitRating;
		} else {
			translatedName += plusToHitRating;
		}
		translatedName += ")";


		// Appends the enchanted marker when the stack carries any modifier.
		translatedName = AddEnchantedInitialIfNeeded (translatedName);

		return translatedName;
    }

	public override void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation) {
		
		SetUpBaseItemDetailedInformation(uiItemDetailedInformation);

		// The translation key is the prefix followed by the weapon type id's name, so each weapon
		// type needs its own entry.
		uiItemDetailedInformation.AddRegularInformation (LanguageManager.Instance.GetTextValue (I18N_USED_FOR +  GetWeaponTypeItsUsed().id.ToString ()  ) );
		// Zero bonuses add no line; negative values already carry their minus sign.
		if (plusDamage > 0) {
			uiItemDetailedInformation.AddToAdditionalModifier ("+"+plusDamage+" "+LanguageManager.Instance.GetTextValue(I18N_AMMO_PLUS_DAMAGE));
		} else if (plusDamage < 0) {
			uiItemDetailedInformation.AddToAdditionalModifier (plusDamage+" "+LanguageManager.Instance.GetTextValue(I18N_AMMO_PLUS_DAMAGE));
		}
		if (plusToHitRating > 0) {
			uiItemDetailedInformation.AddToAdditionalModifier ("+"+plusToHitRating+LanguageManager.Instance.GetTextValue(I18N_AMMO_PLUS_TO_HIT_MODIFIER));
		} else if (plusToHitRating < 0) {
			uiItemDetailedInformation.AddToAdditionalModifier (plusToHitRating+LanguageManager.Instance.GetTextValue(I18N_AMMO_PLUS_TO_HIT_MODIFIER));
		}

		// An empty ignore set lists every item modifier after the ammo bonuses.
		SetUpAdditionModifiersInformation(uiItemDetailedInformation, new HashSet<ItemModifierTemplate.ModifierType>());
	}
	public override String GetTranslatedDescription()
    {
         
		string desc = base.GetTranslatedBaseDescription();

		desc += GetTranslatedModifiers ()+"\n\n";

		string baseStats = string.Empty;
		baseStats += LanguageManager.Instance.GetTextValue (I18N_AMMO_PLUS_DAMAGE_OLD)+": "+plusDamage+"\n";
		desc += baseStats;

		desc += LanguageManager.Instance.GetTextValue (I18N_AMMO_PLUS_TO_HIT_MODIFIER_OLD)+plusToHitRating+"\n";

		desc +=  GetTranslatedWeight () + "\n";
		return desc;
    }

	public override ISmartJson<Item> GetJson() {
		JsonAmmo json = new JsonAmmo (this);

		return json;
	}

	public override String GetToolTip()
	{
		string ret = GetTranslatedName ();
		ret += GetTranslatedDescription ();
		return ret;
	}

	public WeaponType GetWeaponTypeItsUsed(){
		return rangedWeaponTypeOfAmmo;
	}

	/// <summary>
	/// Combines the base hash with the same two bonuses Equals compares, so equal stacks hash alike
	/// whatever their count.
	/// </summary>
	public override int GetHashCode ()
	{
		unchecked {
			int hash = base.GetHashCode();
			hash = hash * 31 + plusDamage;
			hash = hash * 31 + plusToHitRating;
			return hash;		
		}

	}

	public override bool Equals (object obj)
	{
		if (obj is Ammo) {
			Ammo other = obj as Ammo;
			return base.Equals(obj) && plusDamage == other.plusDamage && plusToHitRating == other.plusToHitRating;
		}
		return false;
	}

	/// <summary>
	/// Per-unit weight from Item.GetWeight times the count; an empty stack weighs 0.
	/// </summary>
	public override float GetWeight() {
		return base.GetWeight() * ammoAmount;
	}
}
