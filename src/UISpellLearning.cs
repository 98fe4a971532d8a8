/*
 * Confirmation dialog for learning a spell from an item. SetUp builds a localized sentence naming
 * the spell, the item, the learning penalty and the learner's chance, then focuses the confirm
 * button. Confirm attempts the learning and closes both this dialog and the extended GUI.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UISpellLearning : MonoBehaviour {

    private static readonly string I18N_NEW = "new";
    private static readonly string I18N_UPGRADE = "upgrade";
    
    /// <summary>
    /// Prefix only: SetUp appends "new" or "upgrade" plus "1", giving for example
    /// ui.spell.learning.details.new1.
    /// </summary>
    private static readonly string I18N_DETAILS_TXT_1 = "ui.spell.learning.details.";
    private static readonly string I18N_DETAILS_TXT_2 = "ui.spell.learning.details.2";
    private static readonly string I18N_DETAILS_TXT_3 = "ui.spell.learning.details.3";
    private static readonly string I18N_DETAILS_NO_PENALTY = "ui.spell.learning.no.penalty";
    private static readonly string I18N_DETAILS_TXT_4 = "ui.spell.learning.details.4";
    
    public Text detailsTxt;

    private ITeachesSpell itemToLearnSpellFrom;
    private Entity learner;

    public UIItemDetail itemDetailWindow;
    
    public ButtonKeyboardNavegator confirmButtonKeyboardNavegator;
    public ButtonKeyboardNavegator cancelButtonKeyboardNavegator;
    
    /// <summary>
    /// Also puts the item detail window's keyboard navigation back to its default.
    /// </summary>
    public void Close() {
        Clear();
        itemDetailWindow.SetButtonKeyboardNavigatorToDefault();
        gameObject.SetActive(false);
    }


	public void SetUp(Item itemToLearnSpellFrom, Entity learner) {
	    // The item must implement ITeachesSpell; otherwise the field is null and the next call on
	    // it throws.
	    this.itemToLearnSpellFrom = itemToLearnSpellFrom as ITeachesSpell;
	    this.learner = learner;

        string detailsText = string.Empty;

        string action =  (learner.KnowsSpell(this.itemToLearnSpellFrom.GetSpellToLearn(learner).GetTemplate().GetId()))
                            ? I18N_UPGRADE
                            : I18N_NEW;

        detailsText = LanguageManager.Instance.GetTextValue(I18N_DETAILS_TXT_1 + action + "1");
        detailsText += this.itemToLearnSpellFrom.GetSpellToLearn(learner).GetName();
        detailsText += LanguageManager.Instance.GetTextValue(I18N_DETAILS_TXT_2);
        detailsText += itemToLearnSpellFrom.GetTranslatedName();
        detailsText += LanguageManager.Instance.GetTextValue(I18N_DETAILS_TXT_3);

        float learningPenalty = this.itemToLearnSpellFrom.GetLearningPenalty();

        // A penalty from 0.9999 to 1.01 shows the no-penalty text; a value such as 0.5 is
        // formatted as a percentage instead.
        if (learningPenalty >= 0.9999f && learningPenalty <= 1.01f) {
            detailsText += LanguageManager.Instance.GetTextValue(I18N_DETAILS_NO_PENALTY);
        } else {
            detailsText += TranslateUtils.FormatAsPercentage(learningPenalty);
        }

        detailsText += LanguageManager.Instance.GetTextValue(I18N_DETAILS_TXT_4);

        detailsText += TranslateUtils.FormatAsPercentage(this.itemToLearnSpellFrom.GetChanceToLearn(learner));

        detailsTxt.text = detailsText;

        ButtonKeyboardNavegator.SetCurrent(confirmButtonKeyboardNavegator);
    }

	
	/// <summary>
	/// TryToLearn must run before Close, because Close clears both the learner and the item.
	/// </summary>
	public void Confirm() {
        itemToLearnSpellFrom.TryToLearn(learner);
        
        Close();
        GameManager.instance.uiHandler.uiExtendedGUI.CloseExtendedGUI();
    }

    private void Clear() {
        learner = null;
        itemToLearnSpellFrom = null;
    }
}
