/*
 * Defines the shared base for drinkable items and a static registry that maps each numeric id to
 * one instance. Every constructor call validates the id and adds the instance to the registry, and
 * the static readonly fields below create the whole set of drinkables, so the registry fills when
 * this class's static fields are initialized. GetDrinkable then resolves ids back to those
 * instances. Subclasses supply the interaction, sound and tooltip text, and build their
 * localization keys through GetI18NKey.
 */
using SmartLocalization;

using System;
using System.Collections.Generic;

using UnityEngine;

public abstract class BaseDrinkable : IDrinkable, IItemInteractable, IHasTooltip {
    /// <summary>
    /// Created by the first constructor call rather than here; it holds one entry per constructed
    /// drinkable, keyed by id.
    /// </summary>
    protected static Dictionary<int, IDrinkable> drinkablesById;

    /// <summary>
    /// Ids here run from 1 to 32, each used once. A repeated id would make the Dictionary.Add in
    /// the constructor throw an ArgumentException during static initialization, which surfaces as a
    /// TypeInitializationException on the first use of the class.
    /// </summary>
    public static readonly RecoverHealth MinorHealthDrink = new RecoverHealth(1, 3, Dice.d4.X(3), 2);
    public static readonly RecoverHealth SmallHealthDrink = new RecoverHealth(2, 10, Dice.d6.X(3), 3);
    public static readonly RecoverHealth RegularHealthDrink = new RecoverHealth(3, 20, Dice.d8.X(5), 4);
    public static readonly RecoverHealth SuperiorHealthDrink = new RecoverHealth(4, 50, Dice.d12.X(6), 8);
    public static readonly RecoverHealth UltraHealthDrink = new RecoverHealth(5, 120, Dice.d20.X(9), 10);
    public static readonly CurePoison AntidotePotion = new CurePoison(6);
    public static readonly RecoverMana MinorManaDrink = new RecoverMana(7, 3, Dice.d4.X(3), 2);
    public static readonly RecoverMana SmallManaDrink = new RecoverMana(8, 10, Dice.d6.X(3), 3);
    public static readonly RecoverMana RegularManaDrink = new RecoverMana(9, 20, Dice.d8.X(5), 4);
    public static readonly RecoverMana SuperiorManaDrink = new RecoverMana(10, 50, Dice.d12.X(6), 8);
    public static readonly RecoverMana UltraManaDrink = new RecoverMana(11, 120, Dice.d20.X(9), 10);
    public static readonly IncreaseAttributePermanentlyDrinkable PermanentlyIncreaseStrength = new IncreaseAttributePermanentlyDrinkable(12, 0, Dice.d2.X(1), Attributes.Strength(1), "strength.increase");
    public static readonly IncreaseAttributePermanentlyDrinkable PermanentlyIncreaseAgility = new IncreaseAttributePermanentlyDrinkable(13, 0, Dice.d2.X(1), Attributes.Agility(1), "agility.increase");
    public static readonly IncreaseAttributePermanentlyDrinkable PermanentlyIncreaseConstitution = new IncreaseAttributePermanentlyDrinkable(14, 0, Dice.d2.X(1), Attributes.Constitution(1), "constitution.increase");
    public static readonly IncreaseAttributePermanentlyDrinkable PermanentlyIncreasePerception = new IncreaseAttributePermanentlyDrinkable(15, 0, Dice.d2.X(1), Attributes.Perception(1), "perception.increase");
    public static readonly IncreaseAttributePermanentlyDrinkable PermanentlyIncreaseSpellPower = new IncreaseAttributePermanentlyDrinkable(16, 0, Dice.d2.X(1), Attributes.SpellPower(1), "spell.power.increase");
    public static readonly IncreaseAttributePermanentlyDrinkable PermanentlyIncreaseIntelligence = new IncreaseAttributePermanentlyDrinkable(17, 0, Dice.d2.X(1), Attributes.Intelligence(1), "intelligence.increase");
    public static readonly IncreaseAttributePermanentlyDrinkable PermanentlyIncreaseFate = new IncreaseAttributePermanentlyDrinkable(18, 0, Dice.d2.X(1), Attributes.Fate(1), "fate.increase");
    public static readonly Unfreeze Unfreeze = new Unfreeze(19);
    public static readonly QuelchFire QuelchFire = new QuelchFire(20);
    public static readonly BodyMutationDrinkable BodyMutationDrink = new BodyMutationDrinkable(21, Dice.d3, Dice.d2, "Body.Mutation");
    public static readonly IncreaseAttributeTemporaryDrinkable TemporaryStrengthIncrease = new IncreaseAttributeTemporaryDrinkable(22, 1.2f, Attributes.Strength(1), StatusEffect.Id.PotionOfTemporaryStrengthIncrease.ToString(), ModifierId.PotionOfTemporaryStrengthIncrease, StatusEffect.Id.PotionOfTemporaryStrengthIncrease, 120);
    public static readonly IncreaseAttributeTemporaryDrinkable TemporaryAgilityIncrease = new IncreaseAttributeTemporaryDrinkable(23, 1.2f, Attributes.Agility(1), StatusEffect.Id.PotionOfTemporaryAgilityIncrease.ToString(), ModifierId.PotionOfTemporaryAgilityIncrease, StatusEffect.Id.PotionOfTemporaryAgilityIncrease, 120);
    public static readonly IncreaseAttributeTemporaryDrinkable TemporaryConstitutionIncrease = new IncreaseAttributeTemporaryDrinkable(24, 1.2f, Attributes.Constitution(1), StatusEffect.Id.PotionOfTemporaryConstitutionIncrease.ToString(), ModifierId.PotionOfTemporaryConstitutionIncrease, StatusEffect.Id.PotionOfTemporaryConstitutionIncrease, 120);
    public static readonly IncreaseAttributeTemporaryDrinkable TemporaryPerceptionIncrease = new IncreaseAttributeTemporaryDrinkable(25, 1.2f, Attributes.Perception(1), StatusEffect.Id.PotionOfTemporaryPerceptionIncrease.ToString(), ModifierId.PotionOfTemporaryPerceptionIncrease, StatusEffect.Id.PotionOfTemporaryPerceptionIncrease, 120);
    public static readonly IncreaseAttributeTemporaryDrinkable TemporarySpellPowerIncrease = new IncreaseAttributeTemporaryDrinkable(26, 1.2f, Attributes.SpellPower(1), StatusEffect.Id.PotionOfTemporarySpellPowerIncrease.ToString(), ModifierId.PotionOfTemporarySpellPowerIncrease, StatusEffect.Id.PotionOfTemporarySpellPowerIncrease, 120);
    public static readonly IncreaseAttributeTemporaryDrinkable TemporaryIntelligenceIncrease = new IncreaseAttributeTemporaryDrinkable(27, 1.2f, Attributes.Intelligence(1), StatusEffect.Id.PotionOfTemporaryIntelligenceIncrease.ToString(), ModifierId.PotionOfTemporaryIntelligenceIncrease, StatusEffect.Id.PotionOfTemporaryIntelligenceIncrease, 120);
    public static readonly IncreaseAttributeTemporaryDrinkable TemporaryFateIncrease = new IncreaseAttributeTemporaryDrinkable(28, 1.2f, Attributes.Fate(1), StatusEffect.Id.PotionOfTemporaryFateIncrease.ToString(), ModifierId.PotionOfTemporaryFateIncrease, StatusEffect.Id.PotionOfTemporaryFateIncrease, 120);
    public static readonly ArcaneEnhancementDrinkable ArcaneEnhancementDrinkable = new ArcaneEnhancementDrinkable(29, 1, 0.15f, 0.15f, "ArcaneEnhancement");
    public static readonly MiracleDrinkable MiracleDrinkable = new MiracleDrinkable(30, "Miracle");
    public static readonly IncreaseResistancesDrinkable TemporaryElementalResistanceIncrease = new IncreaseResistancesDrinkable(31, 1.3f, new DamageType.Id[] { DamageType.Id.Electrical, DamageType.Id.Fire, DamageType.Id.Ice, DamageType.Id.Nature }, "ElementalResistance", ModifierId.PotionOfElementalResistance, StatusEffect.Id.PotionOfElementalResistance, 120);
    public static readonly SoulEssenceDrinkable SoulEssenceDrinkable = new SoulEssenceDrinkable(32, "SoulEssence", 100);

    /// <summary>
    /// C# initializes static fields in text order, so these keys are still null while the drinkable
    /// instances above are being constructed. Constructors must not read them; tooltip methods
    /// called later see the values.
    /// </summary>
    protected static readonly string I18N_DRINKABLE_PREFIX = "drinkable.";
    protected static readonly string I18N_DRINKABLE_TOOLTIP_START = ".tooltipStart";
    protected static readonly string I18N_DRINKABLE_TOOLTIP_MIDDLE = ".tooltipMiddle";
    protected static readonly string I18N_DRINKABLE_TOOLTIP_END = ".tooltipEnd";
    protected static readonly string I18N_NOT_NEEDED_NEEDED = "not.needed";

    /// <summary>
    /// Serves as the registry key and as the value returned by GetId.
    /// </summary>
    protected int id;
    protected string i18nDrinkableKey;

    /// <summary>
    /// Rejects negative ids because GetDrinkable treats negative values as no drinkable.
    /// Registration happens in the base constructor, so a subclass instance is already in the
    /// registry before its own constructor body runs.
    /// </summary>
    protected BaseDrinkable(int id, string i18nDrinkableKey) {
        if (id < 0) {
            throw new ArgumentOutOfRangeException("id must be equal or greater than 0 and is " + id);
        }
        this.id = id;
        this.i18nDrinkableKey = i18nDrinkableKey;
        if (drinkablesById == null) {
            drinkablesById = new Dictionary<int, IDrinkable>();
        }
        drinkablesById.Add(id, this);
    }

    public abstract AudioClip[] GetUsageAudio();

    public abstract string GetToolTip();

    /// <summary>
    /// Combines the shared prefix with the per-item key; for example Miracle gives
    /// drinkable.Miracle, and subclasses append suffixes such as .tooltipStart.
    /// </summary>
    protected string GetI18NKey() {
        return I18N_DRINKABLE_PREFIX + i18nDrinkableKey;
    }

    public abstract bool Interact(Entity e);

    /// <summary>
    /// Negative ids return null as a no-drinkable marker. A non-negative id that was never
    /// registered throws KeyNotFoundException from the dictionary indexer. Reading the static
    /// registry here makes sure the static instances above have been built before the lookup.
    /// </summary>
    public static IDrinkable GetDrinkable(int drinkableId) {
        if (drinkableId >= 0) {
            return drinkablesById[drinkableId];
        }
        return null;
    }

    /// <summary>
    /// Satisfies the tooltip interface by ignoring the passed object and returning the subclass's
    /// own tooltip.
    /// </summary>
    public string GetToolTip(object toolTipObject) {
        return GetToolTip();
    }

    public int GetId() {
        return id;
    }
}
