/*
 * A world-map event that asks the player to attempt an attribute check. Applying it only opens the
 * event dialog through the UI handler. The dialog's first button runs a d20 check against the
 * configured attributes and may chain to a follow-up explorable chosen by id; the second button
 * has no effect of its own. Button labels are localization keys with defaults, and the impact
 * lines compare each required attribute with the player's current value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExplorableCheckAgainst : BaseExplorable, IExplorableCheck
{
    protected static readonly string I18N_FAILURE = "ExplorableCheckAgainst.failure";
    protected static readonly string I18N_SUCCESS = "ExplorableCheckAgainst.success";
    protected static readonly string I18N_GO_AHEAD_BTN_DEFAULT = "ExplorableCheckAgainst.go.ahead.btn";
    protected static readonly string I18N_CANCEL_BTN_DEFAULT = "ExplorableCheckAgainst.cancel.btn";
    /// <summary>
    /// The prefix, against and suffix texts are joined around the numbers in GetImpactDescriptions.
    /// </summary>
    private static readonly string I18N_IMPACT_DESCRIPTION_PREFIX = "event.ExplorableCheckAgainst.impact.prefix";
    private static readonly string I18N_AGAINST = "event.ExplorableCheckAgainst.impact.against";
    private static readonly string I18N_IMPACT_DESCRIPTION_SUFIX = "event.ExplorableCheckAgainst.impact.sufix";
    private static readonly string CHECK_ICONS_LOCATION = "UI/WorldMapEvents/Checks/";

    /// <summary>
    /// Required values per attribute; only attributes above zero are shown by
    /// GetImpactDescriptions.
    /// </summary>
    private Attributes checkAgainst;

    private int onSuccessExplorableId;
    private int onFailExplorableId;

    protected string i18nGoAheadBtn;
    /// <summary>
    /// Public, and returned as is by SecondButtonEnabled for any player.
    /// </summary>
    public bool cancelBtnEnabled;
    protected string i18nCancelBtn;

    public ExplorableCheckAgainst(int id, float averageWeightInAnyGivenTile) : base(id, averageWeightInAnyGivenTile)
    {
        // -1 means no follow-up; FirstBtnCheck only follows ids above zero, so 0 also means none.
        onSuccessExplorableId = -1;
        onFailExplorableId = -1;
        i18nGoAheadBtn = I18N_GO_AHEAD_BTN_DEFAULT;
        cancelBtnEnabled = true;
        i18nCancelBtn = I18N_CANCEL_BTN_DEFAULT;
    }

    public ExplorableCheckAgainst SetCheckAndNextSteps(Attributes checkAgainst, int onSuccessExplorableId, int onFailExplorableId)
    {
        this.checkAgainst = checkAgainst;
        this.onSuccessExplorableId = onSuccessExplorableId;
        this.onFailExplorableId = onFailExplorableId;
        return this;
    }

    /// <summary>
    /// Replaces all three button settings at once; the flag is what SecondButtonEnabled reports.
    /// </summary>
    public ExplorableCheckAgainst SetButtons(string i18nGoAheadBtn, bool cancelBtnEnabled, string i18nCancelBtn)
    {
        this.i18nGoAheadBtn = i18nGoAheadBtn;
        this.cancelBtnEnabled = cancelBtnEnabled;
        this.i18nCancelBtn = i18nCancelBtn;
        return this;
    }

    #region IExplorableCheck implementation

    public bool SecondButtonEnabled(Player player)
    {
        return cancelBtnEnabled;
    }

    /// <summary>
    /// The cancel choice changes no state here.
    /// </summary>
    public void SecondBtnCheck(Player player)
    {
        /*Do nothing*/
    }

    public void FirstBtnCheck(Player player)
    {
        // Success with a follow-up applies only the follow-up, and success without one shows the
        // generic success text. Failure with a follow-up applies it and then shows the failure
        // text; failure without one shows nothing.
        if (Formulas.DoAttributeD20Check(player, checkAgainst))
        {
            if (onSuccessExplorableId > 0)
            {
                // The follow-up is fetched from ExplorationRepository by id and applied on the
                // player's current tile; the as cast gives null when that tile is not a
                // WorldMapTile.
                BaseExplorable explorable = ExplorationRepository.GetById(onSuccessExplorableId);
                explorable.ApplyAndInformUI(player.tile as WorldMapTile, player);
            }
            else
            {
                player.uiDynamicWorldTextGroup.GenericInform(I18N_SUCCESS);
            }
        }
        else if (onFailExplorableId > 0)
        {
            BaseExplorable explorable = ExplorationRepository.GetById(onFailExplorableId);
            explorable.ApplyAndInformUI(player.tile as WorldMapTile, player);
            player.uiDynamicWorldTextGroup.GenericInform(I18N_FAILURE);
        }
    }

    /// <summary>
    /// Both button texts translate their stored key each time they are called.
    /// </summary>
    public string GetTranslatedGoAheadBtnText()
    {
        return SmartLocalization.LanguageManager.Instance.GetTextValue(i18nGoAheadBtn);
    }

    public string GetTranslatedSecondBtnText()
    {
        return SmartLocalization.LanguageManager.Instance.GetTextValue(i18nCancelBtn);
    }

    #endregion

    #region BaseExplorable implementation

    /// <summary>
    /// The tile is not used; the event hands itself and the actor to the UI handler and changes no
    /// state itself.
    /// </summary>
    public override void ApplyAndInformUI(Tile wmTile, Player actor)
    {
        GameManager.instance.uiHandler.InformWorldMapEvent(this, actor);
    }

    /// <summary>
    /// Builds one entry per attribute above zero, in the fixed order strength, agility,
    /// constitution, perception, intelligence, spell power, fate; a check with no positive
    /// attribute returns an empty list. Each text is the prefix, required value, attribute name,
    /// against text, player's value, attribute name again, then suffix. For a required strength of
    /// 12 against a player strength of 9, that reads prefix + "12 &lt;strength&gt;" + against + "9
    /// &lt;strength&gt;" + suffix.
    /// </summary>
    public override List<ImpactDescription> GetImpactDescriptions()
    {
        List<ImpactDescription> impactDescriptions = new List<ImpactDescription>();
        // Reads GameManager.instance.player, not an actor argument, at call time, so the compared
        // values are the player's attributes when the list is built.
        Attributes playerAttributes = GameManager.instance.player.GetCurrentAttributes();
        if (checkAgainst.strength > 0)
        {
            // Icons load from Resources under the check-icons folder, named after the attribute;
            // Resources.Load gives null when no sprite exists at that path.
            Sprite icon = Resources.Load<Sprite>(CHECK_ICONS_LOCATION + "strength");
            string descriptionText = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_IMPACT_DESCRIPTION_PREFIX) + checkAgainst.strength + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_STRENGTH)
                + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_AGAINST) + playerAttributes.strength + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_STRENGTH)
                + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_IMPACT_DESCRIPTION_SUFIX);
            impactDescriptions.Add(new ImpactDescription(icon, descriptionText));
        }
        // The same pattern follows for agility, and each remaining block repeats it with its own
        // icon name and translation key.
        if (checkAgainst.agility > 0)
        {
            Sprite icon = Resources.Load<Sprite>(CHECK_ICONS_LOCATION + "agility");
            string descriptionText = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_IMPACT_DESCRIPTION_PREFIX) + checkAgainst.agility + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_AGILITY)
                + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_AGAINST) + playerAttributes.agility + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_AGILITY)
                + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_IMPACT_DESCRIPTION_SUFIX);
            impactDescriptions.Add(new ImpactDescription(icon, descriptionText));
        }
        if (checkAgainst.constitution > 0)
        {
            Sprite icon = Resources.Load<Sprite>(CHECK_ICONS_LOCATION + "constitution");
            string descriptionText = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_IMPACT_DESCRIPTION_PREFIX) + checkAgainst.constitution + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_CONSTITUTION)
                + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_AGAINST) + playerAttributes.constitution + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_CONSTITUTION)
                + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_IMPACT_DESCRIPTION_SUFIX);
            impactDescriptions.Add(new ImpactDescription(icon, descriptionText));
        }
        if (checkAgainst.perception > 0)
        {
            Sprite icon = Resources.Load<Sprite>(CHECK_ICONS_LOCATION + "perception");
            string descriptionText = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_IMPACT_DESCRIPTION_PREFIX) + checkAgainst.perception + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_PERCEPTION)
                + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_AGAINST) + playerAttributes.perception + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_PERCEPTION)
                + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_IMPACT_DESCRIPTION_SUFIX);
            impactDescriptions.Add(new ImpactDescription(icon, descriptionText));
        }
        if (checkAgainst.intelligence > 0)
        {
            Sprite icon = Resources.Load<Sprite>(CHECK_ICONS_LOCATION + "intelligence");
            string descriptionText = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_IMPACT_DESCRIPTION_PREFIX) + checkAgainst.intelligence + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_INTELLIGENCE)
                + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_AGAINST) + playerAttributes.intelligence + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_INTELLIGENCE)
                + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_IMPACT_DESCRIPTION_SUFIX);
            impactDescriptions.Add(new ImpactDescription(icon, descriptionText));
        }
        if (checkAgainst.spellPower > 0)
        {
            Sprite icon = Resources.Load<Sprite>(CHECK_ICONS_LOCATION + "spellPower");
            string descriptionText = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_IMPACT_DESCRIPTION_PREFIX) + checkAgainst.spellPower + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_SPELL_POWER)
                + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_AGAINST) + playerAttributes.spellPower + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_SPELL_POWER)
                + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_IMPACT_DESCRIPTION_SUFIX);
            impactDescriptions.Add(new ImpactDescription(icon, descriptionText));
        }
        // Fate comes last, so its line, when present, closes the list.
        if (checkAgainst.fate > 0)
        {
            Sprite icon = Resources.Load<Sprite>(CHECK_ICONS_LOCATION + "fate");
            string descriptionText = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_IMPACT_DESCRIPTION_PREFIX) + checkAgainst.fate + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_FATE)
                + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_AGAINST) + playerAttributes.fate + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_FATE)
                + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_IMPACT_DESCRIPTION_SUFIX);
            impactDescriptions.Add(new ImpactDescription(icon, descriptionText));
        }
        return impactDescriptions;
    }

    #endregion
}
