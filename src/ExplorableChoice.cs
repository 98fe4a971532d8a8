/*
 * Models a two-button world-map decision: ApplyAndInformUI only hands the object to the UI
 * handler, and each button's check method later either runs the registered explorable whose id was
 * given for that button or, with no follow-up id, shows a generic localized message. Button labels
 * are localization keys resolved on request through LanguageManager, and whether the second button
 * shows is a fixed flag. The setters return this so the repository can configure an entry in one
 * chained expression.
 */
using SmartLocalization;
using System.Collections.Generic;

public class ExplorableChoice : BaseExplorable, IExplorableCheck, IExplorable
{
	protected static readonly string I18N_FAILURE = "ExplorableChoice.failure";
    protected static readonly string I18N_SUCCESS = "ExplorableChoice.success";

    protected static readonly string I18N_FIRST_CHOICE_PREFIX = "ExplorableChoice.first.choice.btn";
    protected static readonly string I18N_SECOND_CHOICE_PREFIX = "ExplorableChoice.second.choice.btn";
    /// <summary>
    /// The constructor sets -1 to mean no follow-up; only ids above zero are looked up in
    /// ExplorationRepository, so 0 also counts as none.
    /// </summary>
    private int firstChoiceExplorableId;
    private int secondChoiceExplorableId;
    protected string i18nFirstChoiceBtn;
    /// <summary>
    /// Public and independent of the player; SecondButtonEnabled returns it unchanged.
    /// </summary>
    public bool secondChoiceBtnEnabled;
    protected string i18nSecondChoiceBtn;

    public ExplorableChoice(int id, float averageWeightInAnyGivenTile) : base(id, averageWeightInAnyGivenTile)
    {
        this.firstChoiceExplorableId = -1;
        this.secondChoiceExplorableId = -1;
        this.i18nFirstChoiceBtn = I18N_FIRST_CHOICE_PREFIX;
        this.secondChoiceBtnEnabled = true;
        this.i18nSecondChoiceBtn = I18N_SECOND_CHOICE_PREFIX;
    }

    public ExplorableChoice SetChoiceAndNextSteps(int firstChoiceExplorableId, int secondChoiceExplorableId)
    {
        this.firstChoiceExplorableId = firstChoiceExplorableId;
        this.secondChoiceExplorableId = secondChoiceExplorableId;
        return this;
    }

    public ExplorableChoice SetButtons(string i18nFirstChoiceBtn, bool secondChoiceBtnEnabled, string i18nSecondChoiceBtn)
    {
        this.i18nFirstChoiceBtn = i18nFirstChoiceBtn;
        this.secondChoiceBtnEnabled = secondChoiceBtnEnabled;
        this.i18nSecondChoiceBtn = i18nSecondChoiceBtn;
        return this;
    }

    public bool SecondButtonEnabled(Player player)
    {
        return secondChoiceBtnEnabled;
    }

    /// <summary>
    /// With no follow-up id the second button reports failure while the first reports success; an
    /// id above zero must be registered, since GetById indexes a dictionary and throws for unknown
    /// ids.
    /// </summary>
    public void SecondBtnCheck(Player player)
    {
        if (secondChoiceExplorableId > 0)
        {
            BaseExplorable dialog = ExplorationRepository.GetById(secondChoiceExplorableId);
            // player.tile is cast with as, so a tile that is not a WorldMapTile reaches the
            // follow-up as null.
            dialog.ApplyAndInformUI(player.tile as WorldMapTile, player);
        } 
        else
        {
            player.uiDynamicWorldTextGroup.GenericInform(I18N_FAILURE);
        }
    }

    public void FirstBtnCheck(Player player)
    {
        if (firstChoiceExplorableId > 0)
        {
            BaseExplorable dialog = ExplorationRepository.GetById(firstChoiceExplorableId);
            dialog.ApplyAndInformUI(player.tile as WorldMapTile, player);
        } 
        else
        {
            player.uiDynamicWorldTextGroup.GenericInform(I18N_SUCCESS);
        }
    }

    public string GetTranslatedGoAheadBtnText()
    {
        return LanguageManager.Instance.GetTextValue(this.i18nFirstChoiceBtn);
    }

    public string GetTranslatedSecondBtnText()
    {
        return LanguageManager.Instance.GetTextValue(this.i18nSecondChoiceBtn);
    }

    public override void ApplyAndInformUI(Tile wmTile, Player actor)
    {
        GameManager.instance.uiHandler.InformWorldMapEvent(this, actor);
    }

    /// <summary>
    /// A choice changes nothing by itself, so it reports an empty list rather than throwing as the
    /// quest and story entries do.
    /// </summary>
    public override List<ImpactDescription> GetImpactDescriptions()
    {
        List<ImpactDescription> impactDescriptions = new List<ImpactDescription>();
        return impactDescriptions;
    }
}
