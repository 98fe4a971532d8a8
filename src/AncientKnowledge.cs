/*
 * Lets an actor holding a spell book of learning try to learn one random spell available to its
 * class, using the book's chance. DoAction checks the equipped tool, picks the spell, resets the
 * book and reports failure. GetTalentTranslatedDescription builds the tooltip from the player's
 * current book chance.
 */
using System.Collections.Generic;
using SmartLocalization;

public class AncientKnowledge : ActiveTalent
{
    protected int ttl;
    protected BaseSpecialEffect.Id specialFX;
    protected ModifierId modifierId;
    protected StatusEffect.Id statusEffect;

    public AncientKnowledge(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl, ModifierId modifierId, StatusEffect.Id statusEffect) : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 0)
    {
        actionNeedsTarget = false;
        this.modifierId = modifierId;
        this.statusEffect = statusEffect;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        Item tool = actor.currentlyEquiped.GetEquiped(BodyPart.Tool);
        // The tool slot must hold this book type; otherwise the action fails with a cost of -1.
        if (tool == null || !(tool is AncientSpellBookOfLearning))
        {
            return new ActionResult(false, -1, actionType);
        }
        AncientSpellBookOfLearning book = (tool as AncientSpellBookOfLearning);
        float chance = book.GetChance();
        // The learnable list is copied before indexing. An empty list also fails with -1, so the
        // book is not reset.
        List<SpellTemplate> availableSpells = new List<SpellTemplate>(SpellRepository.GetLearnableSpellsFor(actor.entityClass.id));
        if (availableSpells.Count <= 0)
        {
            return new ActionResult(false, -1, actionType);
        }
        // Unity's integer Random.Range excludes the upper bound, so any index from 0 to Count-1
        // can be picked.
        SpellTemplate spellToTry = availableSpells[UnityEngine.Random.Range(0, availableSpells.Count)];
        bool learnt = LearnSpellUtils.TryToLearnNoHandicap(actor, spellToTry, chance);
        // The book is reset whether or not the attempt succeeded.
        book.Reset();
        if (!learnt)
        {
            actor.uiDynamicWorldTextGroup.GenericInform(LearnSpellUtils.I18N_SPELL_LEARNING_NOT_SUCCESFULL);
        }

        // The action still counts as done and costs the standard talent energy even when learning
        // failed.
        ActionResult actionResult = new ActionResult(true, ActionType.TalentAction.baseEnergyCost, actionType);
        return actionResult;
    }

    public override string GetTalentTranslatedDescription()
    {
        Item tool = GameManager.instance.player.currentlyEquiped.GetEquiped(BodyPart.Tool);
        // The chance stays 0 when the player has no book equipped, so the tooltip shows 0%.
        float chance = 0;
        if (tool != null && tool is AncientSpellBookOfLearning)
        {
            AncientSpellBookOfLearning book = (tool as AncientSpellBookOfLearning);
            chance = book.GetChance();
        }
        string desc = LanguageManager.Instance.GetTextValue(I18N_TALENT_PREFIX + i18nKey + I18N_TALENT_DESCRIPTION_SUFIX) + "\n\n";
        desc = desc + LanguageManager.Instance.GetTextValue(AncientSpellBookOfLearning.I18N_CURRENT_CHANCE) + TranslateUtils.FormatAsPercentage(chance);
        return desc;
    }
}
