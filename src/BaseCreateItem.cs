/*
 * Creates one item picked at random from a set of templates using per-item weights, gives it to
 * the actor and announces it to the player. When marked as influenced by fate, the weights are
 * skewed by the actor's fate attribute before the pick. itemTemplates and chances are matched by
 * index.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

public class BaseCreateItem : ActiveTalent
{
    private static readonly string I18N_CRAFTED = "create.item.crafted";

    protected BaseSpecialEffect.Id specialEffect;
    private Item[] itemTemplates;
    private float[] chances;

    /// <summary>
    /// Set only through SetInfluencedByFate; off by default.
    /// </summary>
    private bool influencedByFate;

    public BaseCreateItem(Item[] itemTemplates, float[] chances, int cooldown, TalentRepository.TalentId talentId, string i18nKey, string iconResource, int lvl, BaseSpecialEffect.Id specialEffect) : base(talentId, i18nKey, iconResource, ActionType.TalentAction, lvl, cooldown)
    {
        actionNeedsTarget = false;
        this.specialEffect = specialEffect;
        this.itemTemplates = itemTemplates;
        this.chances = chances;
        influencedByFate = false;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        GameManager.instance.fxManager.CreateFXAndAttach(specialEffect, actor.gameObject);
        List<float> calculatedChances = null;
        if (influencedByFate)
        {
            calculatedChances = new List<float>(chances.Length);
            // The fate influence minus 1 is the total extra weight, which is spread evenly across
            // the entries.
            float fateMuliplier = Formulas.GetFateRateInfluence(actor.GetCurrentAttributes().fate) - 1f;
            fateMuliplier /= chances.Length;
            for (int i = 0; i < chances.Length; i++)
            {
                // Later entries gain more. Example: three entries and an influence of 1.3 give a
                // step of 0.1, so the weights are scaled by 1, 1.1 and 1.2.
                calculatedChances.Add(chances[i] * (fateMuliplier * i + 1));
            }
        }
        else
        {
            calculatedChances = new List<float>(chances);
        }
        // The index returned here selects the template at the same position in itemTemplates.
        int itemIndex = RandomFromDistribution.RandomChoiceFollowingDistribution(calculatedChances);
        // A fresh copy is made so the shared template is not handed out.
        Item item = GameManager.instance.ig.CreateNewCopy(itemTemplates[itemIndex]);
        actor.AddItemToEntity(item);
        // Only the player sees the crafted message.
        if (actor is Player)
        {
            actor.uiDynamicWorldTextGroup.GenericInformValue(LanguageManager.Instance.GetTextValue(I18N_CRAFTED) + item.GetTranslatedName() + "!");
        }
        ActionResult actionResult = new ActionResult(true, actionType.baseEnergyCost, actionType);
        return actionResult;
    }

    public BaseCreateItem SetInfluencedByFate()
    {
        influencedByFate = true;
        return this;
    }
}
