/*
 * Models a shield whose block amount and block value come from fixed base stats plus bonuses that
 * grow with the wielder's level, and applies them in combat. BlockDamage subtracts BlockAmount
 * from incoming damage, and BlockAmount scales the intrinsic amount from GetIntrinsicBlockAmount
 * by the wielder's fixed and temporal multipliers. The fluent With and Set methods configure a
 * template. JsonShield carries all six stats for saving, BuildOriginal rebuilds the shield from
 * them, and CopyInto copies the same six stats. DoOnBlockAction reflects damage on melee-range
 * blocks when the shield carries the matching modifier.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

[Serializable()]
public class Shield : Armor
{
    /// <summary>
    /// Snapshot of the six shield stats; a null shield leaves them all at zero.
    /// </summary>
    public class JsonShield : Armor.JsonArmor
    {
        public int dmgMittigated;

        public int blockValue;

        //Values to know how much damage we mittigate more
        public int numLevelsForDamageMittigatedIncrease;
        public int damageMittigatedIncreasePerNumLevels;

        //Values to know how much we block more
        public int numLevelsForBlockValueIncrease;
        public int blockValueIncreasePerNumLevels;

        public JsonShield(Shield shield) : base(shield)
        {
            if (shield != null)
            {
                dmgMittigated = shield.dmgMittigated;
                blockValue = shield.blockValue;
                numLevelsForDamageMittigatedIncrease = shield.numLevelsForDamageMittigatedIncrease;
                damageMittigatedIncreasePerNumLevels = shield.damageMittigatedIncreasePerNumLevels;
                numLevelsForBlockValueIncrease = shield.numLevelsForBlockValueIncrease;
                blockValueIncreasePerNumLevels = shield.blockValueIncreasePerNumLevels;
            }
        }

        public override Item BuildOriginal()
        {
            Shield res = new Shield(this);
            return res;
        }
    }

    public static readonly string I18N_SHIELD_MITTIGATION = "stat.shieldMitigation";
    public static readonly string I18N_SHIELD_BLOCK_VALUE = "stat.shieldBlockValue";
    public static readonly string I18N_SHIELD_MITTIGATION_OLD = "stat.shieldMitigation.old";
    public static readonly string I18N_SHIELD_BLOCK_VALUE_OLD = "stat.shieldBlockValue.old";

    /// <summary>
    /// Resources path that GetUsageAudios loads once into the static blockSounds cache, which all
    /// shields share.
    /// </summary>
    private static readonly string SOUND_FOLDER = "Items/Shields/Sounds/Block";

    private static readonly string I18N_MITIGATION_LEVEL_WITH_WIELDER_PREFIX = "mitigation.level.with.wielder.prefix";
    private static readonly string I18N_BLOCK_LEVEL_WITH_WIELDER_PREFIX = "block.level.with.wielder.prefix";

    //Intrinsic stats
    protected int dmgMittigated;

    protected int blockValue;

    //Values to know how much damage we mittigate more
    protected int numLevelsForDamageMittigatedIncrease;
    protected int damageMittigatedIncreasePerNumLevels;

    //Values to know how much we block more
    protected int numLevelsForBlockValueIncrease;
    protected int blockValueIncreasePerNumLevels;

    private static AudioClip[] blockSounds = null;

    /// <summary>
    /// New shields start with 1 mitigation and 1 block value. Per-level growth stays at zero, so no
    /// level bonus applies until SetPerLevelMitigation or SetPerLevelBlock is called.
    /// </summary>
    public Shield(int itemTemplateId, string i18nKey, string resourceName) : base(itemTemplateId, i18nKey, ItemType.Shield as ArmorType, resourceName)
    {
        dmgMittigated = 1;

        blockValue = 1;
    }

    public Shield() : base()
    {
        //Needs an empty builder to serialize it
    }

    public Shield(JsonShield jsonShield) : base(jsonShield)
    {
        dmgMittigated = jsonShield.dmgMittigated;

        blockValue = jsonShield.blockValue;

        numLevelsForDamageMittigatedIncrease = jsonShield.numLevelsForDamageMittigatedIncrease;
        damageMittigatedIncreasePerNumLevels = jsonShield.damageMittigatedIncreasePerNumLevels;
        numLevelsForBlockValueIncrease = jsonShield.numLevelsForBlockValueIncrease;
        blockValueIncreasePerNumLevels = jsonShield.blockValueIncreasePerNumLevels;
    }

    /// <summary>
    /// Returns this so a template can chain the With and Set calls.
    /// </summary>
    public Shield WithMittigation(int dmgMittigated)
    {
        this.dmgMittigated = dmgMittigated;
        return this;
    }

    public Shield WithBlockValue(int blockValue)
    {
        this.blockValue = blockValue;
        return this;
    }

    public Shield SetPerLevelMitigation(int numLevelsForDamageMittigatedIncrease, int damageMittigatedIncreasePerNumLevels)
    {
        this.numLevelsForDamageMittigatedIncrease = numLevelsForDamageMittigatedIncrease;
        this.damageMittigatedIncreasePerNumLevels = damageMittigatedIncreasePerNumLevels;
        return this;
    }

    public Shield SetPerLevelBlock(int numLevelsForBlockValueIncrease, int blockValueIncreasePerNumLevels)
    {
        this.numLevelsForBlockValueIncrease = numLevelsForBlockValueIncrease;
        this.blockValueIncreasePerNumLevels = blockValueIncreasePerNumLevels;
        return this;
    }

    /**
	 * This method returns the additional damage mittigated shield has aquired by bearers level
	 */
    public int GetAdditionalPerLevelMitigation(Entity armorOwner)
    {
        // A zero or negative step disables the bonus and also avoids dividing by zero. Integer
        // division counts whole steps: with a step of 5 levels and 2 per step, a level 12 wielder
        // gets 12 / 5 = 2 steps, so a bonus of 4.
        if (numLevelsForDamageMittigatedIncrease > 0)
        {
            int numMitigatedLevelIncrement = armorOwner.level / numLevelsForDamageMittigatedIncrease;
            return numMitigatedLevelIncrement * damageMittigatedIncreasePerNumLevels;
        }
        else
        {
            return 0;
        }
    }

    /**
	 * This method returns the additional block quantity shield has aquired by bearers level
	 */
    public int GetAdditionalPerLevelBlock(Entity armorOwner)
    {
        // Follows the same step rule as mitigation. A step of 3 levels with 1 per step gives a
        // level 10 wielder 10 / 3 = 3 extra block value, and a non-positive step gives 0.
        if (numLevelsForBlockValueIncrease > 0)
        {
            int numLevelIncrement = armorOwner.level / numLevelsForBlockValueIncrease;
            return numLevelIncrement * blockValueIncreasePerNumLevels;
        }
        else
        {
            return 0;
        }
    }

    public void DoOnBlockAction(Entity shieldOwner, Entity attacker, Weapon attackerWeapon)
    {
        // Only attacks whose weapon range, for that attacker, equals 1 are answered; a null
        // attacker or weapon ends the method early.
        if (attacker != null && attackerWeapon != null && attackerWeapon.GetRange(attacker).Equals(1))
        {
            if (modifiersByType.ContainsKey(ItemModifierTemplate.ModifierType.ReturnDamageOnBlock))
            {
                ReturnDamageOnBlockItemModifier modifier = modifiersByType[ItemModifierTemplate.ModifierType.ReturnDamageOnBlock] as ReturnDamageOnBlockItemModifier;

                // The damage type set holds only PIERCING, matching the single type passed to the
                // damage phases along with the modifier's value.
                HashSet<WeaponType.DamageType> damageTypeSet = new HashSet<WeaponType.DamageType>(new WeaponType.DamageType[] { WeaponType.DamageType.PIERCING });

                //Even if it's really a shield damage, set piercing for the UI to set a color to it
                shieldOwner.DoPhysicalDamagePhases(attacker, null, WeaponType.DamageType.PIERCING, damageTypeSet, false, 1, modifier.GetValue());

                GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.SHIELD_SPIKES, attacker.transform.position);
            }
        }
    }

    public int BlockDamage(Entity e, HashSet<WeaponType.DamageType> damageTypes, int damage)
    {
        // The result never drops below zero: 10 damage against a block amount of 4 leaves 6, and
        // against 12 it leaves 0. BlockAmount is itself clamped at zero, so blocking never adds
        // damage.
        return Math.Max(0, damage - BlockAmount(e, damageTypes));
    }

    public int BlockAmount(Entity e, WeaponType.DamageType damageType)
    {
        // Wraps the single type in a one-element set so the same private calculation applies.
        return BlockAmount(e, new HashSet<WeaponType.DamageType>(new WeaponType.DamageType[] { damageType}));
    }

    private int BlockAmount(Entity e, HashSet<WeaponType.DamageType> damageTypes)
    {
        // Multipliers combine as a product, starting from 1, so with no modifiers the intrinsic
        // amount is returned unchanged.
        float multiplyingValue = 1;

        //Fixed modifiers
        if (damageTypes != null)
        {
            // Melee is checked before ranged, so a set holding both uses only the melee modifier.
            // A null set skips the fixed modifiers.
            if (damageTypes.Contains(WeaponType.DamageType.MELEE))
            {
                multiplyingValue *= ModifiersUtils.GetValueToMultiply(e, e.GetFixedModifiers(FixedModifierType.MeleeBlockAmountModifier));
            }
            else if (damageTypes.Contains(WeaponType.DamageType.RANGED))
            {
                multiplyingValue *= ModifiersUtils.GetValueToMultiply(e, e.GetFixedModifiers(FixedModifierType.RangeBlockAmountModifier));
            }
        }

        //Temporal modifiers by value
        foreach (IModifier temporalModifier in e.GetTemporalModifiers(TemporalModifierType.ChangeTotalBlockAmountMultiplicative) ) {
            // Modifiers listed under this type that do not implement the interface are ignored.
            if (temporalModifier is IChangeTotalBlockAmountMultiplicative) {
                multiplyingValue *= ((IChangeTotalBlockAmountMultiplicative)temporalModifier).GetBlockAmountChange();
            }
        }

        // The cast truncates toward zero: an intrinsic 7 with a 1.5 multiplier gives 10, not 10.5.
        // A negative product is clamped to 0.
        return Math.Max(0, (int)(GetIntrinsicBlockAmount(e) * multiplyingValue));
    }

    /// <summary>
    /// The intrinsic amount is base mitigation plus any flat block modifier plus the level-based
    /// mitigation bonus. For example, 3 base, 2 flat and 4 from level give 9.
    /// </summary>
    protected int GetIntrinsicBlockAmount(Entity e)
    {
        int extraValue = 0;

        if (modifiersByType.ContainsKey(ItemModifierTemplate.ModifierType.FlatBlockAmount))
        {
            BlockAmountItemModifier modifier = (modifiersByType[ItemModifierTemplate.ModifierType.FlatBlockAmount] as BlockAmountItemModifier);

            extraValue += modifier.GetValue();
        }

        return this.dmgMittigated + extraValue + GetAdditionalPerLevelMitigation(e);
    }

    /// <summary>
    /// Block value adds only the level bonus; flat modifiers do not affect it.
    /// </summary>
    public int GetBlockValue(Entity e)
    {
        return this.blockValue + GetAdditionalPerLevelBlock(e);
    }

    public override AudioClip[] GetUsageAudios()
    {
        // The clips are loaded on first use and kept in the static cache, so later calls on any
        // shield return the same array.
        if (blockSounds == null)
        {
            blockSounds = Resources.LoadAll<AudioClip>(SOUND_FOLDER);
        }
        return blockSounds;
    }

    /// <summary>
    /// Copies all six stats, then defers to Armor for the inherited fields. A recipient of another
    /// type throws ArgumentException.
    /// </summary>
    public override void CopyInto(Item recipient)
    {
        Shield shld = recipient as Shield;
        if (shld == null)
        {
            throw new ArgumentException("target is not a Shield");
        }

        shld.dmgMittigated = this.dmgMittigated;
        shld.blockValue = this.blockValue;

        shld.numLevelsForDamageMittigatedIncrease = this.numLevelsForDamageMittigatedIncrease;
        shld.damageMittigatedIncreasePerNumLevels = this.damageMittigatedIncreasePerNumLevels;
        shld.numLevelsForBlockValueIncrease = this.numLevelsForBlockValueIncrease;
        shld.blockValueIncreasePerNumLevels = this.blockValueIncreasePerNumLevels;

        base.CopyInto(shld);
    }

    public override Item Clone()
    {
        return Item.DeepCopy<Shield>(this);
    }

    public override ISmartJson<Item> GetJson()
    {
        JsonShield j = new JsonShield(this);
        return j;
    }

    public override string GetTranslatedName()
    {
        // Unique artefacts show only their bare name, without stats or the enchanted initial.
        if(IsArtefact() && IsUnique())
        {
            return GetItemNameOnly();
        }

        // Other shields append base mitigation and block value, for example "Name (3, 2)", before
        // the enchanted initial is applied.
        string shieldName = base.GetTranslatedName() + " (" + dmgMittigated + ", " + blockValue + ")";
        shieldName = AddEnchantedInitialIfNeeded(shieldName);

        return shieldName;
    }

    public override string GetTranslatedDescription()
    {
        String normalDescription = base.GetTranslatedDescription();
        // Every occurrence of the weight text is removed so it can be added back once at the very
        // end, after the stat lines.
        normalDescription = normalDescription.Replace(GetTranslatedWeight(), string.Empty);
        // The stats shown here include the current player's flat modifier and level bonuses,
        // unlike the tooltip.
        String infoString = LanguageManager.Instance.GetTextValue(I18N_SHIELD_MITTIGATION_OLD) + " " +GetIntrinsicBlockAmount(GameManager.instance.player);

        infoString += "\n";
        infoString += LanguageManager.Instance.GetTextValue(I18N_SHIELD_BLOCK_VALUE_OLD) + " " + GetBlockValue(GameManager.instance.player);

        normalDescription += infoString + "\n";
        normalDescription += this.GetTranslatedWeight();

        return normalDescription;
    }

    public override void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation)
    {
        base.ShowItemDetailedInformation(uiItemDetailedInformation);

        uiItemDetailedInformation.AddRegularInformation(GetIntrinsicBlockAmount(GameManager.instance.player) + LanguageManager.Instance.GetTextValue(I18N_SHIELD_MITTIGATION));
        uiItemDetailedInformation.AddRegularInformation(GetBlockValue(GameManager.instance.player) + LanguageManager.Instance.GetTextValue(I18N_SHIELD_BLOCK_VALUE));

        // Per-level growth lines appear only when the matching step is positive, which is the same
        // condition that enables the bonus.
        if (numLevelsForBlockValueIncrease > 0)
        {
            uiItemDetailedInformation.AddToAdditionalModifier(
                LanguageManager.Instance.GetTextValue(I18N_BLOCK_LEVEL_WITH_WIELDER_PREFIX) +
                blockValueIncreasePerNumLevels +
                LanguageManager.Instance.GetTextValue(I18N_ARMOR_LEVEL_WITH_WIELDER_EVERY) +
                numLevelsForBlockValueIncrease +
                LanguageManager.Instance.GetTextValue(I18N_ARMOR_LEVEL_WITH_WIELDER_SUFIX));
        }

        if (numLevelsForDamageMittigatedIncrease > 0)
        {
            uiItemDetailedInformation.AddToAdditionalModifier(
                LanguageManager.Instance.GetTextValue(I18N_MITIGATION_LEVEL_WITH_WIELDER_PREFIX) +
                damageMittigatedIncreasePerNumLevels +
                LanguageManager.Instance.GetTextValue(I18N_ARMOR_LEVEL_WITH_WIELDER_EVERY) +
                numLevelsForDamageMittigatedIncrease +
                LanguageManager.Instance.GetTextValue(I18N_ARMOR_LEVEL_WITH_WIELDER_SUFIX));
        }
    }

    public override string GetToolTip()
    {
        // The tooltip lists the raw base stats, without modifiers or level bonuses.
        string s = base.GetToolTip();
        s += "\n\n";
        s+= LanguageManager.Instance.GetTextValue(I18N_SHIELD_MITTIGATION_OLD) + " " + dmgMittigated;
        s += "\n";
        s += LanguageManager.Instance.GetTextValue(I18N_SHIELD_BLOCK_VALUE_OLD) + " " + blockValue;
        return s;
    }
}
