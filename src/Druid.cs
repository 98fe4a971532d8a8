/*
 * Defines the Druid character class and the balance value that druids carry. The constructor sets
 * dice and talents, adds dependency lists to aspect-linked talents, and registers the instance in
 * byType. Balance is a float kept in each entity's custom values under one key. UpdateOnTick moves
 * it every tick, either by the active aspect's shift or by the humanoid shift, and clamps it to
 * [-1, 1]. The multiplier and cooldown functions turn a balance into values that grow with
 * wildness (beast) or with humanity (human). GetBalanceTooltip reads the player's balance and
 * builds localized text from those functions.
 */
using UnityEngine;

public class Druid : EntityClass {

    /// <summary>
    /// Each array holds one aspect id and is shared by every talent that depends on that aspect.
    /// </summary>
    private static readonly TalentRepository.TalentId[] TIGER_DEPENDENCY = new TalentRepository.TalentId[] { TalentRepository.TalentId.TIGER_ASPECT };
    private static readonly TalentRepository.TalentId[] EAGLE_DEPENDENCY = new TalentRepository.TalentId[] { TalentRepository.TalentId.EAGLE_ASPECT };
    private static readonly TalentRepository.TalentId[] BEAR_DEPENDENCY = new TalentRepository.TalentId[] { TalentRepository.TalentId.BEAR_ASPECT };
    private static readonly TalentRepository.TalentId[] DRAKE_DEPENDENCY = new TalentRepository.TalentId[] { TalentRepository.TalentId.DRAKE_ASPECT };
    private static readonly TalentRepository.TalentId[] SCORPION_DEPENDENCY = new TalentRepository.TalentId[] { TalentRepository.TalentId.SCORPION_ASPECT };

    private static readonly AttributesTemplate DRUID_INIT_ATTR_TEMPLATE = new AttributesTemplate(
        strenght: new Dice[] { Dice.d4, Dice.d4, Dice.d3 },
        constitution: new Dice[] { Dice.d4, Dice.d4, Dice.d4 },
        agility: Dice.d3.X(3),
        intelligence: new Dice[] { Dice.d6, Dice.d5, Dice.d4},
        magic: Dice.d3.X(3),
        perception: Dice.d4.X(5),
        fate: Dice.d3.X(5)
    );

    private static readonly AttributesTemplate DRUID_LVL_UP_ATTR_TEMPLATE = new AttributesTemplate(
        strenght: Dice.d2.X(1), 
        constitution: Dice.d2.X(1), 
        agility: Dice.d2.X(1), 
        intelligence: Dice.d2.X(1),
        magic: Dice.d2.X(1),
        perception: Dice.d3.X(1), 
        fate: Dice.d3.X(1) 
    );

    private static readonly ItemType[] FAVORED_ITEM_TYPES = new ItemType[]{
        ItemType.OneHandedWeapon,
        ItemType.TwoHandedWeapon
    };

    public Druid() : base(
        "Druid",
        initialHitPointDices: Dice.d2.X(10),
        hitPointDices: Dice.d3.X(3),
        initialManaDices: Dice.d4.X(3),
        manaDices: new Dice[] { Dice.d3, Dice.d2 },
        initialAttrTemplate: DRUID_INIT_ATTR_TEMPLATE,
        levelUpAttrTemplate: DRUID_LVL_UP_ATTR_TEMPLATE
    ) {
        // As in the other classes, the first eight talents pass this class to WithRarity. The
        // aspect talents below pass only a rarity.
        AddTalent(TalentRepository.FirstAid.WithRarity(this, TalentRarity.COMMON));
        AddTalent(TalentRepository.JumpOver.WithRarity(this, TalentRarity.COMMON));
        AddTalent(TalentRepository.Intimidate.WithRarity(this, TalentRarity.COMMON));
        AddTalent(TalentRepository.Focus.WithRarity(this, TalentRarity.COMMON));
        AddTalent(TalentRepository.HeavyLifter.WithRarity(this, TalentRarity.UNCOMMON));
        AddTalent(TalentRepository.SummonMerchant.WithRarity(this, TalentRarity.UNCOMMON));
        AddTalent(TalentRepository.SideStepMoves.WithRarity(this, TalentRarity.UNCOMMON));
        AddTalent(TalentRepository.ThoroughCorpseLooter.WithRarity(this, TalentRarity.RARE));

        AddTalent(TalentRepository.TigerAspect.WithRarity(TalentRarity.COMMON));
        AddTalent(TalentRepository.ScorpionAspect.WithRarity(TalentRarity.UNCOMMON));
        AddTalent(TalentRepository.EagleAspect.WithRarity(TalentRarity.RARE));
        AddTalent(TalentRepository.DrakeAspect.WithRarity(TalentRarity.LEGENDARY));

        // Each talent in a pair gets the same dependency array as the other, so both tiers depend
        // on the same single aspect.
        AddTalent(TalentRepository.TigerChargeI.WithRarity(TalentRarity.UNCOMMON).WithSpecificTalentDependencies(TIGER_DEPENDENCY));
        AddTalent(TalentRepository.TigerChargeII.WithRarity(TalentRarity.RARE).WithSpecificTalentDependencies(TIGER_DEPENDENCY));

        AddTalent(TalentRepository.EagleDiveI.WithRarity(TalentRarity.UNCOMMON).WithSpecificTalentDependencies(EAGLE_DEPENDENCY));
        AddTalent(TalentRepository.EagleDiveII.WithRarity(TalentRarity.RARE).WithSpecificTalentDependencies(EAGLE_DEPENDENCY));

        AddTalent(TalentRepository.PreparedBlowI.WithRarity(TalentRarity.COMMON).WithSpecificTalentDependencies(BEAR_DEPENDENCY));
        AddTalent(TalentRepository.PreparedBlowII.WithRarity(TalentRarity.UNCOMMON).WithSpecificTalentDependencies(BEAR_DEPENDENCY));

        AddTalent(TalentRepository.DrakeTailSwipeI.WithRarity(TalentRarity.RARE).WithSpecificTalentDependencies(DRAKE_DEPENDENCY));
        AddTalent(TalentRepository.DrakeTailSwipeII.WithRarity(TalentRarity.LEGENDARY).WithSpecificTalentDependencies(DRAKE_DEPENDENCY));

        AddTalent(TalentRepository.ParalizingToxinI.WithRarity(TalentRarity.UNCOMMON).WithSpecificTalentDependencies(SCORPION_DEPENDENCY));
        AddTalent(TalentRepository.ParalizingToxinII.WithRarity(TalentRarity.LEGENDARY).WithSpecificTalentDependencies(SCORPION_DEPENDENCY));

        AddTalent(TalentRepository.CommandBeast.WithRarity(TalentRarity.COMMON));
        AddTalent(TalentRepository.CorneredTiger.WithRarity(TalentRarity.RARE).WithSpecificTalentDependencies(TIGER_DEPENDENCY));
        AddTalent(TalentRepository.AspectLowFlight.WithRarity(TalentRarity.COMMON).WithSpecificTalentDependencies(EAGLE_DEPENDENCY));
        AddTalent(TalentRepository.Hybernation.WithRarity(TalentRarity.UNCOMMON).WithSpecificTalentDependencies(BEAR_DEPENDENCY));
        AddTalent(TalentRepository.HardenedDrakeScales.WithRarity(TalentRarity.UNCOMMON).WithSpecificTalentDependencies(DRAKE_DEPENDENCY));
        AddTalent(TalentRepository.EvolvedToxicGlandsI.WithRarity(TalentRarity.UNCOMMON).WithSpecificTalentDependencies(SCORPION_DEPENDENCY));
        AddTalent(TalentRepository.EvolvedToxicGlandsII.WithRarity(TalentRarity.LEGENDARY).WithSpecificTalentDependencies(SCORPION_DEPENDENCY));
        AddTalent(TalentRepository.SlowedMetabolism.WithRarity(TalentRarity.COMMON));
        AddTalent(TalentRepository.BalancedShapeshiftingI.WithRarity(TalentRarity.COMMON));
        AddTalent(TalentRepository.BalancedShapeshiftingII.WithRarity(TalentRarity.LEGENDARY));

        AddTalent(TalentRepository.GreatPerceptionI);
        AddTalent(TalentRepository.GreatPerceptionII);
        AddTalent(TalentRepository.GreatPerceptionIII);
        AddTalent(TalentRepository.GreatFateI);
        AddTalent(TalentRepository.GreatFateII);
        AddTalent(TalentRepository.GreatFateIII);

        // Runs after every AddTalent call in this constructor.
        BuildTalentsByIdAndLvlMap();

        // add class to the byType dictionary
        id = EntityClass.Id.Druid;
        // Uses the id assigned on the line above as the key.
        EntityClass.byType.Add(id, this);
    }

    public override ItemType[] GetFavoredItemTypes() {
        return FAVORED_ITEM_TYPES;
    }

    /// <summary>
    /// Druids can learn spells from the Earth and Air schools only
    /// </summary>
    public override bool CanLearnSpellsFromSchoolType(SpellTemplate.SchoolType schoolType) {
        return schoolType == SpellTemplate.SchoolType.Earth || schoolType == SpellTemplate.SchoolType.Air;
    }

    private static readonly string BALANCE_KEY = "balance";
    /// <summary>
    /// INFLUENCE, CAP and BASE are the constants of GetBeastMultiplier and GetHumanMutliplier.
    /// Changing them reshapes both curves at once.
    /// </summary>
    private static readonly float INFLUENCE = 0.2f;
    private static readonly float CAP = 1f;
    private static readonly float BASE = 0.5f;

    /// <summary>
    /// Localization keys, resolved through SmartLocalization's LanguageManager in
    /// GetBalanceTooltip.
    /// </summary>
    private static readonly string I18N_BALANCE_TOOLTIP_VERY_HUMAN = "balance.bar.tooltip.very.human";
    private static readonly string I18N_BALANCE_TOOLTIP_HUMAN = "balance.bar.tooltip.human";
    private static readonly string I18N_BALANCE_TOOLTIP_BALANCED = "balance.bar.tooltip.balanced";
    private static readonly string I18N_BALANCE_TOOLTIP_WILD = "balance.bar.tooltip.wild";
    private static readonly string I18N_BALANCE_TOOLTIP_VERY_WILD = "balance.bar.tooltip.very.wild";
    private static readonly string I18N_SPELL_LEARNING_BONUS = "balance.bar.tooltip.spell.learning";
    private static readonly string I18N_XP_BONUS = "balance.bar.tooltip.xp.modifier";
    private static readonly string I18N_SHAPESHIFTING_TURNS = "balance.bar.tooltip.shapeshift.cooldown";

    /// <summary>
    /// Returns 0 when the entity has no stored balance. Convert.ToSingle accepts any boxed numeric
    /// type, so a value stored as a double or an int still reads back as a float.
    /// </summary>
    public static float GetBalance(Entity entity) {
        float balance = 0f;
        object value = entity.GetCustomValue(BALANCE_KEY);
        if (value != null) {
            balance = System.Convert.ToSingle(value);
        }
        return balance;
    }

    /// <summary>
    /// Stores the value without clamping. Only UpdateOnTick clamps to [-1, 1].
    /// </summary>
    public static void SetBalance(float balance, Entity entity) {
        entity.SetCustomValue(BALANCE_KEY, balance);
    }

    /// <summary>
    /// Rises with balance. At -1 the result is 0/0.2 + 0.5 - 1 = -0.5, at 0 it is 1/1.2 - 0.5 ≈
    /// 0.333, and at 1 it is 2/2.2 - 0.5 ≈ 0.409. Inside [-1, 1] the denominator stays at 0.2 or
    /// more.
    /// </summary>
    public static float GetBeastMultiplier(float balance) {
        return (balance + 1) / (balance + 1 + INFLUENCE) * CAP + BASE - 1;
    }

    /// <summary>
    /// Mirror of GetBeastMultiplier with the balance negated. It gives ≈0.409 at -1, ≈0.333 at 0
    /// and -0.5 at 1, so the human side is favored as balance goes negative.
    /// </summary>
    public static float GetHumanMutliplier(float balance) {
        return (-balance + 1) / (-balance + 1 + INFLUENCE) * CAP + BASE - 1;
    }

    /// <summary>
    /// Zero while |balance| ≤ 1/6, and then grows by 60 per unit. For example, balance 0.5 gives 30
    /// - 10 = 20, and ±1 gives 50.
    /// </summary>
    public static float GetShapeshiftCooldownModifier(float balance) {
        return Mathf.Max(0, Mathf.Abs(balance * 60f) - 10f);
    }

    /// <summary>
    /// Applies one shift per tick: the active aspect's change while an InAspect modifier exists,
    /// otherwise the humanoid aspect's change. The result is clamped and written back under the
    /// same key that GetBalance reads.
    /// </summary>
    public override void UpdateOnTick(Entity entity) {
        float balance = GetBalance(entity);

        if (entity.HasTemporalModifier(TemporalModifierType.InAspect)) {
            float modifier = 0;
            // Stops at the first modifier that implements IShiftsBalance. A modifier before it
            // that does not implement it logs an error and leaves 0.002, but the loop keeps going,
            // so a later IShiftsBalance still wins. If none implements it, the shift is 0.002, and
            // an empty enumeration leaves it at 0.
            foreach (IModifier m in entity.GetTemporalModifiers(TemporalModifierType.InAspect)) {
                if (m is IShiftsBalance) {
                    modifier = (m as IShiftsBalance).GetAspectBalanceChange();
                    break;
                }
                modifier = 0.002f;
                Debug.LogError("No balance shift defined for aspect " + m);
            }
            balance += modifier;
        } else {
            // The humanoid shift comes from the shared TalentRepository.HumanoidAspect object, not
            // from a modifier on the entity.
            balance += (TalentRepository.HumanoidAspect as HumanoidAspect).GetAspectBalanceChange();
        }

        // The clamp keeps balance in [-1, 1], the range that the multiplier formulas and the
        // tooltip thresholds are written for.
        balance = Mathf.Clamp(balance, -1f, 1f);

        entity.SetCustomValue(BALANCE_KEY, balance);
    }

    /// <summary>
    /// Returns an empty string unless a player exists and is a Druid. All values shown come from
    /// the player's stored balance.
    /// </summary>
    public static string GetBalanceTooltip() {
        string tooltip = string.Empty;
        Player player = GameManager.instance.player;
        if (GameManager.instance.player != null && player.entityClass.id == EntityClass.Id.Druid) {
            float balance = GetBalance(player);
            // Bands run as follows: below -0.85 is very human, up to -0.25 is human, below 0.25 is
            // balanced, below 0.85 is wild, and the rest is very wild. Each upper bound is
            // exclusive, so exactly 0.25 counts as wild. Balance 0.5 falls in wild, with a beast
            // value ≈0.382 and a human value ≈0.214.
            if (balance < -0.85f) {
                tooltip = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_BALANCE_TOOLTIP_VERY_HUMAN);
            } else if (balance < -0.25f) {
                tooltip = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_BALANCE_TOOLTIP_HUMAN);
            } else if (balance < 0.25f) {
                tooltip = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_BALANCE_TOOLTIP_BALANCED);
            } else if (balance < 0.85f) {
                tooltip = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_BALANCE_TOOLTIP_WILD);
            } else {
                tooltip = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_BALANCE_TOOLTIP_VERY_WILD);
            }

            tooltip += "\n\n";

            // Strength, agility and perception use the beast multiplier, while intelligence, spell
            // power and fate use the human one. All six are computed from the same balance.
            tooltip += FormatAsSignedPercentage(GetBeastMultiplier(balance)) + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_STRENGTH) + "\n";
            tooltip += FormatAsSignedPercentage(GetBeastMultiplier(balance)) + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_AGILITY) + "\n";
            tooltip += FormatAsSignedPercentage(GetBeastMultiplier(balance)) + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_PERCEPTION) + "\n";
            tooltip += FormatAsSignedPercentage(GetHumanMutliplier(balance)) + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_INTELLIGENCE) + "\n";
            tooltip += FormatAsSignedPercentage(GetHumanMutliplier(balance)) + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_SPELL_POWER) + "\n";
            tooltip += FormatAsSignedPercentage(GetHumanMutliplier(balance)) + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_FATE) + "\n";

            // Takes the first NaturesBalance among the player's ChangeExperienceModifier fixed
            // modifiers. Without one, the learning and XP lines are left out.
            NaturesBalance naturesBalance = null;
            foreach (IModifier m in player.GetFixedModifiers(FixedModifierType.ChangeExperienceModifier)) {
                if (m is NaturesBalance) {
                    naturesBalance = m as NaturesBalance;
                    break;
                }
            }
            if (naturesBalance != null) {
                tooltip += FormatAsSignedPercentage(naturesBalance.GetLearningModifier(player)) + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SPELL_LEARNING_BONUS) + "\n";
                tooltip += FormatAsSignedPercentage(naturesBalance.GetExpirienceModifier(player)) + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_XP_BONUS) + "\n";
            }

            // The cooldown shown is asked of TalentRepository.BearAspect, cast to
            // BaseNatureAspect, whatever aspect the player is in.
            tooltip += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SHAPESHIFTING_TURNS) + " " + (TalentRepository.BearAspect as BaseNatureAspect).GetCurrentShapeshiftCooldown(player) + "\n";
        }
        return tooltip;
    }

    /// <summary>
    /// Zero and positive values get a "+" prefix. Negative values get no prefix here.
    /// </summary>
    private static string FormatAsSignedPercentage(float multiplier) {
        return (multiplier < 0 ? string.Empty : "+") + TranslateUtils.FormatAsPercentage(multiplier);
    }
}
