/*
 * Fills and shows the level-up stats panel. For seven attributes, plus maximum HP and mana, it
 * shows the value before the level-up and the amount gained, and each attribute also gets a
 * localized tooltip. The before value comes from subtracting the increase from the player's
 * current value, so the player must already hold the increased stats when the panel is filled.
 * Open fills the texts, then shows the panel; Close only hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UILevelUpStatsScreen : MonoBehaviour
{

    public Text currentStrengthTxt;
    public Text strengthIncreaseTxt;
    public Text strengthTooltipTxt;
    public static readonly string I18N_STRENGTH_TOOLTIP_PREFIX = "uiLevelUpInfo.tooltip.strength.prefix";

    public Text currentConstitutionTxt;
    public Text constitutionIncreaseTxt;
    public Text constitutionTooltipTxt;
    public static readonly string I18N_CONSTITUTION_TOOLTIP_PREFIX = "uiLevelUpInfo.tooltip.constitution.prefix";

    public Text currentAgilityTxt;
    public Text agilityIncreaseTxt;
    public Text agilityTooltipTxt;
    public static readonly string I18N_AGILITY_TOOLTIP_PREFIX = "uiLevelUpInfo.tooltip.agility.prefix";

    public Text currentPerceptionTxt;
    public Text perceptionIncreaseTxt;
    public Text perceptionTooltipTxt;
    public static readonly string I18N_PERCEPTION_TOOLTIP_PREFIX = "uiLevelUpInfo.tooltip.perception.prefix";

    public Text currentIntelligenceTxt;
    public Text intelligenceIncreaseTxt;
    public Text intelligenceTooltipTxt;
    public static readonly string I18N_INTELLIGENCE_TOOLTIP_PREFIX = "uiLevelUpInfo.tooltip.intelligence.prefix";

    public Text currentMagicTxt;
    public Text magicIncreaseTxt;
    public Text magicTooltipTxt;
    public static readonly string I18N_SPELL_POWER_TOOLTIP_PREFIX = "uiLevelUpInfo.tooltip.magic.prefix";

    public Text currentFateTxt;
    public Text fateIncreaseTxt;
    public Text fateTooltipTxt;
    public static readonly string I18N_FATE_TOOLTIP_PREFIX = "uiLevelUpInfo.tooltip.fate.prefix";

    public Text currentMaxHP;
    public Text hitPointsIncreaseTxt;

    public Text currentMaxMP;
    public Text manaPointsIncreaseTxt;

    void Start ()
    {
		
	}

    /// <summary>
    /// Fills the texts before activating the panel, so it appears with the new values.
    /// </summary>
    public void Open(Attributes attributesIncrease, int hpIncrease, int manaIncrease)
    {
        UpdateStatValues(attributesIncrease, hpIncrease, manaIncrease);

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Form without extras: it passes Attributes.Zero and zero HP and mana, so each shown gain
    /// equals the base increase.
    /// </summary>
    public void UpdateStatValues(Attributes attributesIncrease, int hpIncrease, int manaIncrease)
    {
        UpdateStatValues(attributesIncrease, hpIncrease, manaIncrease, Attributes.Zero, 0, 0);
    }

    /// <summary>
    /// Extra increases change only the gain texts, never the before values. For example, current
    /// strength 12 with increase 2 and extra 1 shows 10 and "+ 3".
    /// </summary>
    public void UpdateStatValues(Attributes attributesIncrease, int hpIncrease, int manaIncrease, Attributes attributesExtraInc, int hpExtraIncrease, int manaExtraIncrease)
    {
        // Each attribute follows the same three-step pattern: before value, gain, tooltip.
        // GetCurrentAttributes is read again for each one.
        currentStrengthTxt.text = string.Empty + (GameManager.instance.player.GetCurrentAttributes().strength -  attributesIncrease.strength);
        strengthIncreaseTxt.text = "+ " + (attributesIncrease.strength + attributesExtraInc.strength);
        // The tooltip is the prefix text followed directly by the shared attribute tooltip from
        // TranslateUtils; no separator is added here.
        strengthTooltipTxt.text = LanguageManager.Instance.GetTextValue(I18N_STRENGTH_TOOLTIP_PREFIX) + LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_STRENGTH_TOOLTIP);

        currentConstitutionTxt.text = string.Empty + (GameManager.instance.player.GetCurrentAttributes().constitution - attributesIncrease.constitution);
        constitutionIncreaseTxt.text = "+ " + (attributesIncrease.constitution + attributesExtraInc.constitution);
        constitutionTooltipTxt.text = LanguageManager.Instance.GetTextValue(I18N_CONSTITUTION_TOOLTIP_PREFIX) + LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_CONSTITUTION_TOOLTIP);

        currentAgilityTxt.text = string.Empty + (GameManager.instance.player.GetCurrentAttributes().agility - attributesIncrease.agility);
        agilityIncreaseTxt.text = "+ " + (attributesIncrease.agility + attributesExtraInc.agility);
        agilityTooltipTxt.text = LanguageManager.Instance.GetTextValue(I18N_AGILITY_TOOLTIP_PREFIX) + LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_AGILITY_TOOLTIP);

        currentPerceptionTxt.text = string.Empty + (GameManager.instance.player.GetCurrentAttributes().perception - attributesIncrease.perception);
        perceptionIncreaseTxt.text = "+ " + (attributesIncrease.perception + attributesExtraInc.perception);
        perceptionTooltipTxt.text = LanguageManager.Instance.GetTextValue(I18N_PERCEPTION_TOOLTIP_PREFIX) + LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_PERCEPTION_TOOLTIP);

        currentIntelligenceTxt.text = string.Empty + (GameManager.instance.player.GetCurrentAttributes().intelligence - attributesIncrease.intelligence);
        intelligenceIncreaseTxt.text = "+ " + (attributesIncrease.intelligence + attributesExtraInc.intelligence);
        intelligenceTooltipTxt.text = LanguageManager.Instance.GetTextValue(I18N_INTELLIGENCE_TOOLTIP_PREFIX) + LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_INTELLIGENCE_TOOLTIP);
        
        // The Magic texts show the spellPower attribute.
        currentMagicTxt.text = string.Empty + (GameManager.instance.player.GetCurrentAttributes().spellPower - attributesIncrease.spellPower);
        magicIncreaseTxt.text = "+ " + (attributesIncrease.spellPower + attributesExtraInc.spellPower);
        magicTooltipTxt.text = LanguageManager.Instance.GetTextValue(I18N_SPELL_POWER_TOOLTIP_PREFIX) + LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_SPELL_POWER_TOOLTIP);
        
        currentFateTxt.text = string.Empty + (GameManager.instance.player.GetCurrentAttributes().fate - attributesIncrease.fate);
        fateIncreaseTxt.text = "+ " + (attributesIncrease.fate + attributesExtraInc.fate);
        fateTooltipTxt.text = LanguageManager.Instance.GetTextValue(I18N_FATE_TOOLTIP_PREFIX) + LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_FATE_TOOLTIP);
        
        // HP and mana use the player's max fields instead of attributes. For example, maxHitPoints
        // 50 with hpIncrease 5 and no extra shows 45 and "+ 5".
        hitPointsIncreaseTxt.text = "+ " + (hpIncrease + hpExtraIncrease);
        currentMaxHP.text = string.Empty + (GameManager.instance.player.maxHitPoints - hpIncrease);

        manaPointsIncreaseTxt.text = "+ " + (manaIncrease + manaExtraIncrease);
        currentMaxMP.text = string.Empty + (GameManager.instance.player.maxMana - manaIncrease);
    }

    /// <summary>
    /// Only hides the panel; the texts keep their last values until UpdateStatValues runs again.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
