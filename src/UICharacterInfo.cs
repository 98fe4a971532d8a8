/*
 * Fills the character sheet's stat fields from the player and the game clock. Open shows the
 * panel, refreshes every field through UpdateCharacterInfo and switches input to the Character
 * state. UpdateCharacterInfo writes text into each UIStatInfo, formatting ratios with
 * TranslateUtils.FormatAsPercentage and leaving averages, block amount and time of day to helper
 * methods.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UICharacterInfo : UIBaseInfo {

    private static readonly string I18N_MIDDAY = "time.midday";
    private static readonly string I18N_MIDNIGHT = "time.midnight";
    private static readonly string I18N_METERS = "meters.abrebiated";
    private static readonly string I18N_TURNS_PASSED = "turns.passed";

    public ButtonKeyboardNavegator initialButtonKeyboardNavegator;

    public UIStatInfo characterName;
    public UIStatInfo race;
    public UIStatInfo characterClass;
    public UIStatInfo sex;
    
    public UIStatInfo birthRate;
    public UIStatInfo age;
    public UIStatInfo height;
    public UIStatInfo weight;

    public UIStatInfo strenght;
    public UIStatInfo constitution;
    public UIStatInfo agility;
    public UIStatInfo intelligence;
    public UIStatInfo magic;
    public UIStatInfo perception;
    public UIStatInfo fate;

    public UIStatInfo year;
    public UIStatInfo month;
    public UIStatInfo day;
    public UIStatInfo time;

    public UIStatInfo maxHP;
    public UIStatInfo maxMana;
    public UIStatInfo hpRegen;
    public UIStatInfo maxArcaneThreads;

    public UIStatInfo meleeHitChance;
    public UIStatInfo meleeAvgDamage;

    public UIStatInfo rangedHitChance;
    public UIStatInfo rangedAvgDamage;

    public UIStatInfo physicalCritChance;
    public UIStatInfo physicalCritModifier;

    public UIStatInfo armorCoverage;
    public UIStatInfo armorMitigation;

    public UIStatInfo blockChance;
    public UIStatInfo blockAmount;

    public UIStatInfo baseDodgeChance;

    public UIStatInfo spellPowerStrength;

    public UIStatInfo manaRegeneration;
    public UIStatInfo arcaneThreadRegeneration;

    public UIStatInfo magicCriticalChance;
    public UIStatInfo magicalCritModifier;

    public UIStatInfo maxSummons;

    public UIStatInfo trapSpottingChance;

    public UIStatInfo satiation;
    public UIStatInfo speed;

    public UIStatInfo soulEssence;

    public UIResistances uiResistances;

    public Text turnsPassedTooltipTxt;

    public void UpdateCharacterInfo(Player p)
    { 
        characterName.SetValue(p.entityName);
        sex.SetValue(p.GetGender().ToString());
        birthRate.SetValue(TranslateUtils.GetDayAndMonth(GameManager.instance.campaign, p.GetBirthDay(), p.GetBirthMonth()));
        age.SetValue(p.GetAge().ToString());
        // Height is shown with two decimals, then the localized metre abbreviation.
        height.SetValue(p.GetHeight().ToString("0.00 ")+ " " + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_METERS));
        weight.SetValue(p.GetCharacterWeight()+ SmartLocalization.LanguageManager.Instance.GetTextValue(UIItemDetailedInformation.I18N_WEIGHT_UNIT_PLURAL));

        strenght.SetValue(p.GetCurrentAttributes().strength.ToString());
        constitution.SetValue(p.GetCurrentAttributes().constitution.ToString());
        agility.SetValue(p.GetCurrentAttributes().agility.ToString());
        intelligence.SetValue(p.GetCurrentAttributes().intelligence.ToString());
        magic.SetValue(p.GetCurrentAttributes().spellPower.ToString());
        perception.SetValue(p.GetCurrentAttributes().perception.ToString());
        fate.SetValue(p.GetCurrentAttributes().fate.ToString());

        race.SetValue(p.race.name);
        characterClass.SetValue(p.entityClass.name);

        maxHP.SetValue(p.maxHitPoints.ToString());
        maxMana.SetValue(p.GetCurrentMaxMana().ToString());
        maxArcaneThreads.SetValue(p.maxArcaneThreads.ToString());
        hpRegen.SetValue(Formulas.GetRawHPRegen(p).ToString("0.00"));
        
        SetAverageMeleeHitChance(p);
        SetAverageMeleeDamage(p);

        SetAverageRangedHitChance(p);
        SetAverageRangedDamage(p);

        armorCoverage.SetValue(TranslateUtils.FormatAsPercentage(Formulas.GetEntityArmorCoverage(p)));
        armorMitigation.SetValue(TranslateUtils.FormatAsPercentage(Formulas.GetArmorMitigation(p)));

        baseDodgeChance.SetValue(TranslateUtils.FormatAsPercentage(Formulas.GetDodgeChance(p)));
        blockChance.SetValue(TranslateUtils.FormatAsPercentage(Formulas.GetBlockChance(p)));
        SetBlockAmount(p);
        spellPowerStrength.SetValue(TranslateUtils.FormatAsPercentage(Formulas.GetSpellPowerInfluence(p)));
        manaRegeneration.SetValue(Formulas.GetRawManaRegen(p).ToString("0.00 "));
        arcaneThreadRegeneration.SetValue(p.GetArcaneThreadRecoverRate().ToString());
        magicCriticalChance.SetValue(TranslateUtils.FormatAsPercentage(Formulas.GetSpellCriticalChance(p)));
        maxSummons.SetValue(Formulas.GetMaxSummonsAtAnyGivenTime(p).ToString());
        // The right-hand item is cast to Weapon, giving null when it holds something else; no
        // target is passed.
        physicalCritChance.SetValue(TranslateUtils.FormatAsPercentage(Formulas.GetCritChance(p, null, (p.currentlyEquiped.GetEquiped(BodyPart.RightHand) as Weapon))));
        physicalCritModifier.SetValue(TranslateUtils.FormatAsPercentage(p.GetCriticalModifier(p.GetEquipedMainHandWeapon())));

        magicalCritModifier.SetValue(TranslateUtils.FormatAsPercentage(Formulas.GetMagicalCritModifier(p)));

        trapSpottingChance.SetValue(TranslateUtils.FormatAsPercentage(Formulas.GetTrapSpottingChance(p)));
        // Satiation is the current food level as a share of the food value for the Full hunger
        // level.
        satiation.SetValue(TranslateUtils.FormatAsPercentage(p.GetCurrentFoodLevel()/ p.race.metabolism.GetMaximumFoodValueForHungryLevel(Metabolism.HungerLevel.Full)));
        speed.SetValue(p.GetSpeed().ToString());
        soulEssence.SetValue(p.GetSoulPoints().ToString());

        this.year.statValue.text = GameManager.instance.year.ToString();
        // The stored month and day values are lowered by one before lookup, so a stored 3 is
        // passed as 2.
        this.month.statValue.text = TranslateUtils.GetMonth(GameManager.instance.campaign, GameManager.instance.monthsInYear - 1);
        this.day.statValue.text = TranslateUtils.GetDay(GameManager.instance.daysInMonth - 1);
        this.time.statValue.text = GetCurrentTimeOfTheDay();
        turnsPassedTooltipTxt.text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_TURNS_PASSED) + " " +GameManager.instance.GetTurnsPassed();

        uiResistances.UpdateResistanceValues();
    }

    /// <summary>
    /// Hour 0 returns the midnight text and hour 12 the midday text, whatever the minutes. Other
    /// hours use a 12-hour clock: hour 15 with minute 5 gives "03 : 05 p.m.", and hour 9 with
    /// minute 30 gives "09 : 30 a.m.".
    /// </summary>
    static string GetCurrentTimeOfTheDay()
    {
        int hour = GameManager.instance.hoursInDay;
        int minutes = GameManager.instance.minutesInHour;
        if(hour == 0)
        {
            return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_MIDNIGHT);
        }
        else if (hour < 12)
        {
            return hour.ToString("00") + " : " + minutes.ToString("00") + " a.m.";
        }
        else if (hour == 12)
        {
            return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_MIDDAY);
        }
        else
        {
            return (hour - 12).ToString("00") + " : " + minutes.ToString("00") + " p.m.";
        }

    }

	/// <summary>
	/// Shows the blocking item's melee block amount, or "0 " with no blocking item.
	/// </summary>
	private void SetBlockAmount(Player p)
	{
		Shield shield = p.currentlyEquiped.GetBlockingItem();
		if (shield != null)
		{
			blockAmount.SetValue(shield.BlockAmount(p, WeaponType.DamageType.MELEE).ToString() + " ");
		}
		else
		{
			blockAmount.SetValue("0 ");
		}
	}

    /// <summary>
    /// Base opening runs first, then values are refreshed, then the Character state is set.
    /// </summary>
    public override void Open()
    {
        base.Open();
        this.UpdateCharacterInfo(GameManager.instance.player);
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.Character);
    }

    void SetAverageMeleeHitChance(Player p)
    {
        // Averages hit chance over all melee items; two weapons at 0.8 and 0.6 give (0.8 + 0.6) /
        // 2 = 0.7, and with no melee item the field shows "-".
        float count = 0;
        float acc = 0;
        foreach (Weapon weapon in p.currentlyEquiped.GetMeleeAttackingItems())
        {
            count++;
            acc += Formulas.GetMeleeHitChance(p, null, weapon);
        }
        if (count == 0)
        {
            meleeHitChance.SetValue("-");
        }
        else
        {
            meleeHitChance.SetValue(TranslateUtils.FormatAsPercentage(acc / count));
        }
    }

    void SetAverageRangedHitChance(Player p)
    {
        RangedWeapon rangedWeapon = p.currentlyEquiped.GetRangedWeapon();
        float hitchance = 0;
        // With no ranged weapon the hit chance stays 0 and is shown as a percentage rather than
        // "-".
        if (rangedWeapon != null)
        {
            hitchance = Formulas.GetRangeHitChance(p, null, rangedWeapon);
        }
        rangedHitChance.SetValue(TranslateUtils.FormatAsPercentage(hitchance));
    }

    void SetAverageMeleeDamage(Player p)
    {
        meleeAvgDamage.SetValue(Formulas.GetCurrentMeleeAverageDamge(p).ToString("0.00 "));
    }

    void SetAverageRangedDamage(Player p)
    {
        rangedAvgDamage.SetValue(Formulas.GetCurrentRangedAverageDamge(p).ToString("0.00 "));
    }

    void OnEnable()
    {
        // Sets the Character state whenever the panel becomes enabled, including paths that bypass
        // Open.
        GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.Character);
    }
}
