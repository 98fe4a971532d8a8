/*
 * Models a weapon's combat numbers and how they are displayed: base dice plus flat damage,
 * optional growth tied to the wielder's level, a speed factor, and to-hit and critical values read
 * from the item's modifiersByType table. DoDamage and GetAvgDamage share one pipeline. It rolls or
 * averages the base and per-level dice, adds GetFlatDamage, then scales the total by a multiplier
 * built from the passed-in modifiers plus the wielder's weapon-affinity damage modifiers. The text
 * and detail methods call the same getters with the current player, so shown numbers follow that
 * player's level and gear. JsonWeapon stores the base stats and type id, while per-level scaling
 * is reloaded from the item template.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

[Serializable]
public class Weapon : Item, IShowsItemDetailedInformation
{
    protected static readonly string I18N_DAMAGE = "weapon.stat.damage";

    protected static readonly string I18N_DAMAGE_TYPE_PREFIX = "weapon.damage.type.";

    protected static readonly string I18N_MELEE_TO_HIT_MODIFIER = "item.meleeToHitIncrease";

    protected static readonly string I18N_ENERGY_PER_HIT = "item.energy.per.hit";

    protected static readonly string I18N_OFFHAND = "item.offhand.note";
    protected static readonly string I18N_ONE_HANDED = "weapon.one.handed";
    protected static readonly string I18N_TWO_HANDED = "weapon.two.handed";

    protected static readonly string I18N_DISARM_MODIFIER_OLD = "weapon.disarm.modifier.old";
    protected static readonly string I18N_DISARM_MODIFIER = "weapon.disarm.modifier";

    private static readonly string I18N_WEAPON_TYPE_CRIT_DAMAGE_BONUS = "weapon.type.crit.damage.bonus";
    private static readonly string I18N_WEAPON_LEVEL_WITH_WIELDER_PREFIX = "weapon.level.with.wielder.prefix";
    private static readonly string I18N_WEAPON_LEVEL_WITH_WIELDER_EVERY = "weapon.level.with.wielder.every";
    private static readonly string I18N_WEAPON_LEVEL_WITH_WIELDER_SUFIX = "weapon.level.with.wielder.sufix"; 

    /// <summary>
    /// Base flat damage before per-level growth and item modifiers are added.
    /// </summary>
    public int plusDamage;

    public Dice[] damageDices;

    /// <summary>
    /// Wielder level step for per-level growth; 0 turns per-level flat damage off and keeps the
    /// level division from dividing by zero.
    /// </summary>
    public int numLevelsForFlatAndDiceIncrease;

    public Dice diceIncreasePerNumLevels;

    public int flatDmgIncreasePerNumLevels;

    public float speedModifier;

    public int toHitRating;

    /// <summary>
    /// Not serialized directly; JsonWeapon saves its id and the JSON constructor resolves it again
    /// through WeaponType.GetById.
    /// </summary>
    private WeaponType weaponType;

    public Weapon(int itemTemplateId, string i18nKey, ItemType itemType, WeaponType.Id weaponTypeId, string resourceName)
        : base(itemTemplateId, i18nKey, itemType, resourceName)
    {
        // Defaults give a single d2 with no flat bonus, normal speed, and per-level growth
        // switched off.
        plusDamage = 0;
        damageDices = new Dice[1]
        {
            Dice.d2
        };
        speedModifier = 1f;
        weaponType = WeaponType.GetById(weaponTypeId);

        numLevelsForFlatAndDiceIncrease = 0;
        diceIncreasePerNumLevels = null;
        flatDmgIncreasePerNumLevels = 0;
    }

    public Weapon()
    {

    }

    protected Weapon(JsonWeapon jsonWeapon)
        : base(jsonWeapon)
    {
        plusDamage = jsonWeapon.plusDamage;
        damageDices = jsonWeapon.damageDices;
        toHitRating = jsonWeapon.toHitRating;
        speedModifier = jsonWeapon.speedModifier;
        weaponType = WeaponType.GetById(jsonWeapon.weaponTypeId);

        // Per-level fields are not in the JSON, so they are copied from the template with the same
        // id; if the template is not a Weapon they stay 0 and null, and no per-level growth
        // applies.
        Weapon weapon = ItemRepository.GetTemplateById(itemTemplateId) as Weapon;

        if(weapon != null)
        {
            numLevelsForFlatAndDiceIncrease = weapon.numLevelsForFlatAndDiceIncrease;
            diceIncreasePerNumLevels = weapon.diceIncreasePerNumLevels;
            flatDmgIncreasePerNumLevels = weapon.flatDmgIncreasePerNumLevels;
        }
    }

    /* Setters */

    public Weapon SetBaseDamage(int plusDamage, Dice[] damageDices)
    {
        this.plusDamage = plusDamage;
        this.damageDices = damageDices;

        return this;
    }

    public Weapon SetPerLevelDamage(int numLevelsForBaseAndDiceIncrease, int baseDmgIncreasePerNumLevels, Dice diceIncreasePerNumLevels)
    {
        numLevelsForFlatAndDiceIncrease = numLevelsForBaseAndDiceIncrease;
        flatDmgIncreasePerNumLevels = baseDmgIncreasePerNumLevels;
        this.diceIncreasePerNumLevels = diceIncreasePerNumLevels;

        return this;
    }

    public Weapon SetSpeedModifier(float speedModifier)
    {
        this.speedModifier = speedModifier;

        return this;
    }

    /* Getters */

    public float GetSpeedModifier(Entity weaponOwner)
    {
        // Starts at 1 and adds each matching modifier. For example, a speedModifier of 1.2 with
        // one +0.25 modifier gives 1.2 * 1.25 = 1.5.
        float speedChangeBonus = 1f;

        if (weaponOwner != null)
        {
            // Merging both categories into one set counts a modifier that appears in both only
            // once.
            HashSet<IModifier> weaponModifiers = new HashSet<IModifier>();

            weaponModifiers.UnionWith(weaponOwner.GetFixedModifiers(FixedModifierType.WeaponAffinity));
            weaponModifiers.UnionWith(weaponOwner.GetFixedModifiers(FixedModifierType.WeaponSpeedChange));

            foreach (IModifier modifier in weaponModifiers)
            {
                if (modifier is IWeaponSpeedModifier && (modifier as IWeaponSpecific).AppliesToWeaponType(this))
                {
                    speedChangeBonus += (modifier as IWeaponSpeedModifier).GetWeaponSpeedModifier();
                }
            }
        }

        // The 0.05 floor keeps the result positive, which matters because energy per hit divides a
        // base energy cost by this value.
        return Mathf.Max(0.05f, speedModifier * speedChangeBonus);
    }

    /// <summary>
    /// Adds the item's flat to-hit modifier, if it has one, to the weapon's base toHitRating.
    /// </summary>
    public int GetToHitModifier()
    {
        int toHitModifier = toHitRating;

        if (modifiersByType.ContainsKey(ItemModifierTemplate.ModifierType.FlatToHitModifier))
        {
            ToHitItemModifier flatHitModifier = modifiersByType[ItemModifierTemplate.ModifierType.FlatToHitModifier] as ToHitItemModifier;

            toHitModifier += flatHitModifier.GetValue();
        }

        return toHitModifier;
    }

    /// <summary>
    /// Has no base value; the result is only the item's critical-chance modifier, or 0 if there is
    /// none.
    /// </summary>
    public float GetToCritChanceModifier()
    {
        float toCritModifier = 0f;

        if (modifiersByType.ContainsKey(ItemModifierTemplate.ModifierType.CriticalChance))
        {
            ToCritChanceItemModifier critModifier = modifiersByType[ItemModifierTemplate.ModifierType.CriticalChance] as ToCritChanceItemModifier;

            toCritModifier += critModifier.GetValue();
        }

        return toCritModifier;
    }

    /// <summary>
    /// Works the same way as GetToCritChanceModifier but reads the critical-damage modifier.
    /// </summary>
    public float GetToCritDamageModifier()
    {
        float toCritDmgModifier = 0f;

        if (modifiersByType.ContainsKey(ItemModifierTemplate.ModifierType.CriticalDamage))
        {
            ToCritDamageItemModifier critModifier = modifiersByType[ItemModifierTemplate.ModifierType.CriticalDamage] as ToCritDamageItemModifier;

            toCritDmgModifier += critModifier.GetValue();
        }

        return toCritDmgModifier;
    }

    /// <summary>
    /// Joins the base dice and then the per-level dice into one array. For example, base [d6] with
    /// per-level [d4, d4] gives [d6, d4, d4]. A null per-level result adds nothing. weaponOwner is
    /// dereferenced, so it must not be null.
    /// </summary>
    public Dice[] GetAllDices(Entity weaponOwner)
    {
        Dice[] additionalLevelDices = Dice.GetAdditionalPerLevelRolls(weaponOwner.level, numLevelsForFlatAndDiceIncrease, diceIncreasePerNumLevels);

        Dice[] allDices = new Dice[damageDices.Length + (additionalLevelDices == null ? 0 : additionalLevelDices.Length)];

        for (int i = 0; i < allDices.Length; i++)
        {
            if (i < damageDices.Length)
            {
                allDices[i] = damageDices[i];
            }
            else
            {
                allDices[i] = additionalLevelDices[i - damageDices.Length];
            }
        }

        return allDices;
    }

    /// <summary>
    /// Returns 0 for a null owner or when there are no per-level dice to roll.
    /// </summary>
    public int RollAdditionalPerLevelRolls(Entity weaponOwner)
    {
        if (weaponOwner != null)
        {
            Dice[] addionalDices = Dice.GetAdditionalPerLevelRolls(weaponOwner.level, numLevelsForFlatAndDiceIncrease, diceIncreasePerNumLevels);

            if (addionalDices != null)
            {
                return Dice.RollSeveral(addionalDices);
            }
        }

        return 0;
    }

    /* Operations */

    public virtual int DoDamage(Entity weaponOwner, HashSet<IModifier> damageModifiers)
    {
        // Per-level dice are rolled only when there is an owner; with a null owner this part is 0.
        int result = Dice.RollSeveral(damageDices) + RollAdditionalPerLevelRolls(weaponOwner);
        float dmgMultiplier = ModifiersUtils.GetValueToMultiply(weaponOwner, damageModifiers);

        if (weaponOwner != null)
        {
            HashSet<IModifier> affinityModifiers = weaponOwner.GetFixedModifiers(FixedModifierType.WeaponAffinity);

            foreach (IModifier modifier in affinityModifiers)
            {
                if (modifier is IWeaponDamageModifier && (modifier as IWeaponSpecific).AppliesToWeaponType(this))
                {
                    // Affinity bonuses add to the multiplier instead of multiplying it: a base of
                    // 1.0 plus a 0.2 affinity gives 1.2.
                    dmgMultiplier += (modifier as IWeaponDamageModifier).GetWeaponDamageModifier(weaponOwner);
                }
            }
        }

        // Flat damage is added before scaling, and negative totals are clamped to 0 before
        // rounding. For example, a roll of 7 plus flat 3 at a multiplier of 1.2 gives 12.
        return Mathf.RoundToInt(Mathf.Max((result + GetFlatDamage(weaponOwner)) * dmgMultiplier, 0));
    }

    /// <summary>
    /// Uses integer division, so growth comes in whole steps. For example, level 7 with a step of 3
    /// and +2 per step gives 7 / 3 = 2 steps, so 4 extra damage.
    /// </summary>
    public int GetAdditionalPerLevelFlatDamage(Entity weaponOwner)
    {
        if (weaponOwner != null && numLevelsForFlatAndDiceIncrease > 0)
        {
            int multiplicationFactor = weaponOwner.level / numLevelsForFlatAndDiceIncrease;

            return multiplicationFactor * flatDmgIncreasePerNumLevels;
        }

        return 0;
    }

    /// <summary>
    /// Combines three parts: the base plusDamage, per-level flat growth for the given owner, and
    /// the item's ChangeFlatDamage modifier if it has one.
    /// </summary>
    public int GetFlatDamage(Entity weaponOwner)
    {
        int totalDamage = plusDamage + GetAdditionalPerLevelFlatDamage(weaponOwner);

        if (modifiersByType.ContainsKey(ItemModifierTemplate.ModifierType.ChangeFlatDamage))
        {
            IncreaseFlatDamageItemModifier changeFlatDamageModifier = modifiersByType[ItemModifierTemplate.ModifierType.ChangeFlatDamage] as IncreaseFlatDamageItemModifier;

            totalDamage += changeFlatDamageModifier.GetValue();
        }

        return totalDamage;
    }

    /// <summary>
    /// Mirrors DoDamage with dice averages instead of rolls and no rounding. entity's level and
    /// modifiers are read directly, so it must not be null.
    /// </summary>
    public float GetAvgDamage(Entity entity, HashSet<IModifier> damageModifiers)
    {
        float result = Dice.GetAverage(damageDices) + Dice.GetAverage(Dice.GetAdditionalPerLevelRolls(entity.level, numLevelsForFlatAndDiceIncrease, diceIncreasePerNumLevels)) + GetFlatDamage(entity);

        double dmgMultiplier = ModifiersUtils.GetValueToMultiply(entity, damageModifiers);
        HashSet<IModifier> affinityModifiers = entity.GetFixedModifiers(FixedModifierType.WeaponAffinity);

        foreach (IModifier modifier in affinityModifiers)
        {
            if (modifier is IWeaponDamageModifier && (modifier as IWeaponSpecific).AppliesToWeaponType(this))
            {
                dmgMultiplier += (modifier as IWeaponDamageModifier).GetWeaponDamageModifier(entity);
            }
        }

        return Mathf.Max(result * (float)dmgMultiplier, 0);
    }

    /// <summary>
    /// Copies weapon fields and then lets Item copy its own fields.
    /// </summary>
    public override void CopyInto(Item recipient)
    {
        Weapon targetWeapon = recipient as Weapon;

        if (targetWeapon == null)
        {
            throw new ArgumentException("target is not a Weapon");
        }

        targetWeapon.plusDamage = plusDamage;
        targetWeapon.toHitRating = toHitRating;
        // Gives the copy a new array holding the same Dice elements; weaponType and
        // diceIncreasePerNumLevels on the next lines are shared references.
        targetWeapon.damageDices = (damageDices.Clone() as Dice[]);
        targetWeapon.weaponType = weaponType;
        targetWeapon.speedModifier = speedModifier;
        targetWeapon.numLevelsForFlatAndDiceIncrease = numLevelsForFlatAndDiceIncrease;
        targetWeapon.diceIncreasePerNumLevels = diceIncreasePerNumLevels;
        targetWeapon.flatDmgIncreasePerNumLevels = flatDmgIncreasePerNumLevels;

        base.CopyInto(targetWeapon);
    }

    public override Item Clone()
    {
        return DeepCopy(this);
    }

    public override string GetTranslatedName()
    {
        // Unique artefacts show only their name, without the modifier suffix or the enchanted
        // mark.
        if (IsArtefact() && IsUnique())
        {
            return GetItemNameOnly();
        }

        string result = GetItemNameOnly();
        // Builds a suffix of the form " ( toHit, flatDamage)". A missing modifier is written as 0,
        // and positive values get a plus sign, so a +2 to-hit with no flat modifier gives "Name (
        // +2, 0)".
        string modifiers = " ( ";
        bool hasAnyMoifiers = false;

        if (modifiersByType.ContainsKey(ItemModifierTemplate.ModifierType.FlatToHitModifier))
        {
            int value = (modifiersByType[ItemModifierTemplate.ModifierType.FlatToHitModifier] as ToHitItemModifier).GetValue();

            if (value == 0)
            {
                modifiers += value;
            }
            else if (value > 0)
            {
                modifiers = modifiers + "+" + value;
            }
            else
            {
                modifiers += value;
            }

            hasAnyMoifiers = true;
        }
        else
        {
            modifiers += "0";
        }

        modifiers += ", ";

        if (modifiersByType.ContainsKey(ItemModifierTemplate.ModifierType.ChangeFlatDamage))
        {
            int value = (modifiersByType[ItemModifierTemplate.ModifierType.ChangeFlatDamage] as IncreaseFlatDamageItemModifier).GetValue();

            if (value == 0)
            {
                modifiers += value;
            }
            else if (value > 0)
            {
                modifiers = modifiers + "+" + value;
            }
            else
            {
                modifiers += value;
            }

            hasAnyMoifiers = true;
        }
        else
        {
            modifiers += "0";
        }

        // The suffix is appended only when at least one of the two modifiers exists, even if its
        // value is 0.
        if (hasAnyMoifiers)
        {
            modifiers += ")";
            result += modifiers;
        }

        result = AddEnchantedInitialIfNeeded(result);

        return result;
    }

    /// <summary>
    /// Default melee reach; the method is virtual so subclasses can return another range.
    /// </summary>
    public virtual int GetRange(Entity weaponWielder)
    {
        return 1;
    }

    public override bool IsEquipable()
    {
        return true;
    }

    public override void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation)
    {
        // Anything that is not a OneHandedWeapon is labelled two-handed.
        if (this is OneHandedWeapon)
        {
            uiItemDetailedInformation.itemCategory.text = LanguageManager.Instance.GetTextValue(I18N_ONE_HANDED);
        }
        else
        {
            uiItemDetailedInformation.itemCategory.text = LanguageManager.Instance.GetTextValue(I18N_TWO_HANDED);
        }

        uiItemDetailedInformation.itemSubCategory.text = weaponType.GetWeaponType();

        float weaponCritBonus = weaponType.GetCriticalDmgBonusAdditive();
        float disarmModifier = GetWeaponType().DisarmModifier();

        Player player = GameManager.instance.player;

        // This condition reads the field plusDamage; inside the block, a local of the same name
        // holds the player's full flat damage instead.
        if (plusDamage != 0 || damageDices.Length > 0)
        {
            int plusDamage = GetFlatDamage(player);
            Dice[] allDices = GetAllDices(player);

            uiItemDetailedInformation.AddRegularInformation(plusDamage + " + " + Dice.TranslateDices(allDices) + " " + LanguageManager.Instance.GetTextValue(I18N_DAMAGE_TYPE_PREFIX + weaponType.GetMainDamageType()) + " " + LanguageManager.Instance.GetTextValue(I18N_DAMAGE));

            // The shown range is the flat damage plus the lowest and highest possible dice totals.
            // Per-level dice use the player's level.
            float minDmgPossible = (plusDamage + Dice.GetMinValuePosible(allDices));
            float maxDmgPossible = (plusDamage + Dice.GetMaxValuePosible(allDices));

            Item offhand = player.currentlyEquiped.GetOffHand();

            bool isEquipedInOffHand = false;

            // The dual-wield scaling applies only when this exact instance, matched by uniqueId,
            // is in the off hand.
            if (offhand is OneHandedWeapon && (offhand as OneHandedWeapon).uniqueId == uniqueId)
            {
                isEquipedInOffHand = true;
                float dualWieldModifier = player.GetMultipleWeaponsDmgModifier<Weapon>(1, new List<Weapon> { this as OneHandedWeapon });

                minDmgPossible *= dualWieldModifier;
                maxDmgPossible *= dualWieldModifier;
            }

            uiItemDetailedInformation.AddRegularInformation("(" + minDmgPossible.ToString("0.#") + " - " + maxDmgPossible.ToString("0.#") + " " + LanguageManager.Instance.GetTextValue(I18N_DAMAGE_TYPE_PREFIX + weaponType.GetMainDamageType()) + " " + LanguageManager.Instance.GetTextValue(I18N_DAMAGE) + ")" + (isEquipedInOffHand ? LanguageManager.Instance.GetTextValue(I18N_OFFHAND) : string.Empty));
        }

        if (this is RangedWeapon)
        {
            // Energy per hit is the action's base cost divided by the speed factor and rounded.
            // For example, a base cost of 100 at speed 1.5 would show 67.
            uiItemDetailedInformation.AddRegularInformation(LanguageManager.Instance.GetTextValue(I18N_ENERGY_PER_HIT) + Mathf.RoundToInt(ActionType.RangedAttack.baseEnergyCost / GetSpeedModifier(player)));
        }
        else
        {
            uiItemDetailedInformation.AddRegularInformation(LanguageManager.Instance.GetTextValue(I18N_ENERGY_PER_HIT) + Mathf.RoundToInt(ActionType.MeleeAttack.baseEnergyCost / GetSpeedModifier(player)));
        }

        uiItemDetailedInformation.AddRegularInformation(TranslateUtils.FormatAsPercentage(disarmModifier) + LanguageManager.Instance.GetTextValue(I18N_DISARM_MODIFIER));

        // Shown only when per-level growth is on; the flat part is left out when it is not
        // positive.
        if(this.numLevelsForFlatAndDiceIncrease > 0)
        {
            uiItemDetailedInformation.AddToAdditionalModifier(LanguageManager.Instance.GetTextValue(I18N_WEAPON_LEVEL_WITH_WIELDER_PREFIX) + ( (this.flatDmgIncreasePerNumLevels > 0) ? (this.flatDmgIncreasePerNumLevels + " + ") : (string.Empty)) + Dice.TranslateDices(new Dice[] { diceIncreasePerNumLevels }) + LanguageManager.Instance.GetTextValue(I18N_WEAPON_LEVEL_WITH_WIELDER_EVERY) + numLevelsForFlatAndDiceIncrease + LanguageManager.Instance.GetTextValue(I18N_WEAPON_LEVEL_WITH_WIELDER_SUFIX));
        }

        if (weaponCritBonus > 0)
        {
            uiItemDetailedInformation.AddToAdditionalModifier("+" + TranslateUtils.FormatAsPercentage(weaponCritBonus) + LanguageManager.Instance.GetTextValue(I18N_WEAPON_TYPE_CRIT_DAMAGE_BONUS));
        }

        // ChangeFlatDamage is excluded here because it is already included in the damage line
        // through GetFlatDamage.
        base.SetUpAdditionModifiersInformation(uiItemDetailedInformation, new HashSet<ItemModifierTemplate.ModifierType> { ItemModifierTemplate.ModifierType.ChangeFlatDamage });
    }

    public override string GetTranslatedDescription()
    {
        string description = string.Empty;

        description += base.GetTranslatedBaseDescription();

        description += weaponType.GetWeaponTypeDescriptiveInfo() + " ("; 

        if (this is OneHandedWeapon)
        {
            description += LanguageManager.Instance.GetTextValue(I18N_ONE_HANDED);
        }
        else
        {
            description += LanguageManager.Instance.GetTextValue(I18N_TWO_HANDED);
        }

        description += ")\n\n" + GetTranslatedModifiers() + "\n\n";


        string weaponTypeInformation = string.Empty;

        float disarmModifier = GetWeaponType().DisarmModifier();

        // Shown as the difference from 1, so a disarm modifier of 1.25 is passed on as 0.25, and a
        // value of exactly 1 adds no line.
        if (disarmModifier != 1f)
        {
            weaponTypeInformation += LanguageManager.Instance.GetTextValue(I18N_DISARM_MODIFIER_OLD) + ":" + TranslateUtils.FormatAsPercentage(disarmModifier - 1) + "\n";

        }

        if (plusDamage != 0 || damageDices.Length > 0)
        {
            // Uses the current player's level, so the text changes as the player levels.
            weaponTypeInformation += LanguageManager.Instance.GetTextValue(I18N_DAMAGE) + ": " + GetFlatDamage(GameManager.instance.player) + " + " + Dice.TranslateDices(GetAllDices(GameManager.instance.player)) + "\n";
        }

        description += weaponTypeInformation;

        description += LanguageManager.Instance.GetTextValue(I18N_MELEE_TO_HIT_MODIFIER) + GetToHitModifier() + "\n";

        int energyPerHit = 0;

        if (this is RangedWeapon)
        {
        	energyPerHit = Mathf.RoundToInt(ActionType.RangedAttack.baseEnergyCost / GetSpeedModifier(GameManager.instance.player));
        }
        else
        {
        	energyPerHit = Mathf.RoundToInt(ActionType.MeleeAttack.baseEnergyCost / GetSpeedModifier(GameManager.instance.player));
        }

        description = description + LanguageManager.Instance.GetTextValue(I18N_ENERGY_PER_HIT) + energyPerHit + "\n";

        description += GetTranslatedWeight();

        return description;
    }

    public override ISmartJson<Item> GetJson()
    {
        JsonWeapon json = new JsonWeapon(this);

        return json;
    }

    public override string GetToolTip()
    {
        // Puts the name above the full GetTranslatedDescription text.
        string toolTip = GetItemNameOnly() + "\n\n" +
            GetTranslatedDescription();
        
        return toolTip;
    }

    public WeaponType GetWeaponType()
    {
        return weaponType;
    }

    public class JsonWeapon : JsonItem
    {
        public int plusDamage;

        public Dice[] damageDices;

        public int toHitRating;

        public float speedModifier;

        public WeaponType.Id weaponTypeId;

        public JsonWeapon(Weapon weapon)
            : base(weapon)
        {
            if (weapon != null)
            {
                plusDamage = weapon.plusDamage;
                // Stores the weapon's dice array itself, not a copy.
                damageDices = weapon.damageDices;
                toHitRating = weapon.toHitRating;
                weaponTypeId = weapon.weaponType.id;
                speedModifier = weapon.speedModifier;
            }
        }

        public override Item BuildOriginal()
        {
            // Rebuilds through the protected JSON constructor, which also reloads per-level
            // scaling from the template.
            Weapon result = new Weapon(this);

            return result;
        }
    }
}
