/*
 * Models a spell book that teaches the next level of one spell template, not a fixed spell. The
 * template is looked up in SpellRepository.spellsById by id both at creation and when restored
 * from JSON, and JsonSpellBook stores only that id. Each learning call works out the learner's
 * next level through LearnSpellUtils with a handicap of 1, so the same book can teach levels one
 * after another. The name, detail panel, description and tooltip all read the template's name and
 * the classes that can learn it.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

[Serializable]
public class SpellBook : Item, ITeachesSpell
{
    private static readonly string I18N_SPELLBOOK_TOOLTIP_INTRO_1 = "item.spellBook.tooltip.intro.1";
    private static readonly string I18N_SPELLBOOK_TOOLTIP_INTRO_2 = "item.spellBook.tooltip.intro.2";
    private static readonly string I18N_SPELLBOOK_TOOLTIP_INTRO_3 = "item.spellBook.tooltip.intro.3";

    private static readonly string I18N_SPELL_BOOK_INTRO = "item.spellBook.descriptionIntro";
    private static readonly string I18N_SPELL_BOOK_OF = "spellBook.of";
    public SpellTemplate spellTemplate;

    /// <summary>
    /// A handicap of 1 leaves the chance to learn unchanged; GetLearningPenalty returns 1 / 1 = 1.
    /// </summary>
    private static readonly float BOOK_LEARNING_HANDICAP = 1f;

    private static readonly string I18N_KNOLEDGE_ITEM = "teaches.spells";

    public SpellBook(int itemTemplateId, string i18nKey, SpellTemplate.Id spellId, string resourceName) : base(itemTemplateId, i18nKey, ItemType.SpellBook, resourceName)
    {
        // The book keeps the shared template object from the repository, not a copy.
        this.spellTemplate = SpellRepository.spellsById[spellId];
    }

    public SpellBook() : base()
    {
    }

    public SpellBook(JsonSpellBook jsonSpellBook) : base(jsonSpellBook)
    {
        try
        {
            // A failed lookup of the stored id is thrown again, so a book is never restored
            // without a template.
            spellTemplate = SpellRepository.spellsById[jsonSpellBook.spellTemplateId];
        } catch( Exception ex)
        {
            throw ex;
        }
    }

    // ITeachesSpell methods -------------------------
    public float GetChanceToLearn(Entity learner)
    {
        // The level to learn depends on the learner, so the same book gives different spells to
        // learners who know the spell at different levels.
        Spell nextLevelSpell = LearnSpellUtils.GetNextLevelSpell(spellTemplate, learner);
        return LearnSpellUtils.GetChanceToLearn(learner, nextLevelSpell, BOOK_LEARNING_HANDICAP);
    }

    public bool TryToLearn(Entity learner)
    {
        Spell nextLevelSpell = LearnSpellUtils.GetNextLevelSpell(spellTemplate, learner);
        return LearnSpellUtils.TryToLearn(learner, nextLevelSpell, BOOK_LEARNING_HANDICAP, this);
    }

    public Spell GetSpellToLearn(Entity learner)
    {
       return LearnSpellUtils.GetNextLevelSpell(spellTemplate, learner);
    }

    public float GetLearningPenalty()
    {
        return 1/BOOK_LEARNING_HANDICAP;
    }

    public override void CopyInto(Item recipient)
    {
        SpellBook recipientSB = recipient as SpellBook;
        if (recipientSB == null)
        {
            throw new ArgumentException("target is not a SpellBook");
        }

        // The template reference is shared; templates come from the repository, so both books
        // point at the same entry.
        recipientSB.spellTemplate = this.spellTemplate;
        
        base.CopyInto(recipientSB);
    }

    public override Item Clone()
    {
        return DeepCopy(this);
    }

    public override ISmartJson<Item> GetJson()
    {
        JsonSpellBook res = new JsonSpellBook(this);
        return res;
    }

    public override string GetTranslatedName()
    {

        if (this.spellTemplate != null)
        {
            // Adds a space between the translated prefix and the spell name, then the enchanted
            // initial if needed.
            return AddEnchantedInitialIfNeeded(SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SPELL_BOOK_OF) + " " + spellTemplate.GetName());
        } else
        {
            // Without a template it logs the error and falls through to a name made only of the
            // enchanted initial, if any.
            Debug.LogError("Spellbook with id " + itemTemplateId + " has no spell asigned");
        }

        return AddEnchantedInitialIfNeeded(string.Empty);
    }

    protected override string GetItemNameOnly()
    {
        // The enchanted initial is included here, since GetTranslatedName already adds it.
        return GetTranslatedName();
    }

    public override void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation)
    {
        SetUpBaseItemDetailedInformation(uiItemDetailedInformation);
        // Replaces the category text that SetUpBaseItemDetailedInformation set up, so this line
        // must come after that call.
        uiItemDetailedInformation.itemCategory.text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_KNOLEDGE_ITEM);
        
        uiItemDetailedInformation.AddToSpecialRegualarAndModSizedContainer(SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SPELL_BOOK_INTRO) + spellTemplate.GetName() + ".");
        Color spellColor = ColorUtils.DarkYellow;
        if(LearnSpellUtils.ClassesThatCanLearnSpell(spellTemplate).Contains(GameManager.instance.player.entityClass))
        {
            spellColor = ColorUtils.DarkGreen;
        }
        uiItemDetailedInformation.AddToSpecialRegualarAndModSizedContainer(LearnSpellUtils.GetLearnableByDescription(spellTemplate), spellColor);
        SetUpAdditionModifiersInformation(uiItemDetailedInformation, new HashSet<ItemModifierTemplate.ModifierType>());

        uiItemDetailedInformation.AddToSpecialRegualarAndModSizedContainer(TranslateUtils.Spell() + ":");
        int spellLevel = 1;
        // Shows the player's current level when it is above 1, otherwise level 1; e.g. a player
        // level of 0 or 1 shows level 1, and 3 shows level 3.
        if (GameManager.instance.player.GetSpellLevelFor(spellTemplate.GetId()) > 1)
        {
            spellLevel = GameManager.instance.player.GetSpellLevelFor(spellTemplate.GetId());
        }
        
        uiItemDetailedInformation.AddToSpecialRegualarAndModSizedContainer(spellTemplate.GetDescription(spellLevel), ColorUtils.ItemModifierGreen);
    }

    public override string GetTranslatedDescription()
    {
        // Starts with a newline; the spell name and the learnable-by line are added only when a
        // template is set.
        string basicDescription = "\n" + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SPELL_BOOK_INTRO);
        if (this.spellTemplate != null)
        {
            basicDescription += " " + spellTemplate.GetName() + "\n\n";
            basicDescription += LearnSpellUtils.GetLearnableByDescription(spellTemplate) + "\n\n";
        }
        string modifiersDes = GetTranslatedModifiers();
        if (!string.Empty.Equals(modifiersDes))
        {
            basicDescription += " " + modifiersDes + "\n\n";
        }
        basicDescription += GetTranslatedWeight();

        return basicDescription;
    }

    public override string GetToolTip()
    {
        string basicDescription = base.GetToolTip();
        if (this.spellTemplate != null)
        {
            basicDescription += "\n\n";
            basicDescription += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SPELLBOOK_TOOLTIP_INTRO_1);
            // Builds intro 1, the names of classes that can learn the spell, intro 2, the spell
            // name, then intro 3, after the base tooltip.
            basicDescription += LearnSpellUtils.ClassesThatCanLearnNames(this.spellTemplate);
            basicDescription += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SPELLBOOK_TOOLTIP_INTRO_2);
            basicDescription += this.spellTemplate.GetName();
            basicDescription += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SPELLBOOK_TOOLTIP_INTRO_3);
        }

        return basicDescription;
    }

    [Serializable]
    public class JsonSpellBook : JsonItem
    {
        /// <summary>
        /// Only the id is saved; loading looks the template up again in SpellRepository.
        /// </summary>
        public SpellTemplate.Id spellTemplateId;

        public JsonSpellBook(SpellBook spellBook) : base(spellBook)
        {
            // Without a template the id stays at the enum's default value, and that is the id
            // looked up when the book is rebuilt.
            if (spellBook != null && spellBook.spellTemplate != null)
            {
                this.spellTemplateId = spellBook.spellTemplate.GetId();
            }
        }

        public override Item BuildOriginal()
        {
            SpellBook spellBook = new SpellBook(this);
            return spellBook;
        }
    }
}
