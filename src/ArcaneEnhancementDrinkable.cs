/*
 * Applies a potion that trades a share of an entity's strength and constitution for a higher
 * arcane thread limit. Interact computes both reductions from the entity's fixed attributes,
 * applies them, raises the thread maximum and attaches the visual effect. It then hands the same
 * reduction values to a coroutine that shows them as floating texts.
 */
using SmartLocalization;
using System.Collections;

using UnityEngine;

public class ArcaneEnhancementDrinkable : BaseDrinkable {
    private static readonly string I18N_ARCANE_THREAD = "arcane.thread";
    private int threadIncrease;
    private float constitutionDecrease;
    private float strengthDecrease;

    public ArcaneEnhancementDrinkable(int id, int threadIncrease, float constitutionDecrease, float strengthDecrease, string i18nSufix) : base(id, i18nSufix) {
        this.threadIncrease = threadIncrease;
        this.constitutionDecrease = constitutionDecrease;
        this.strengthDecrease = strengthDecrease;
    }

    /// <summary>
    /// If the scaled reduction is still above -1 and the current stat is above 1, it is lowered by
    /// one more point. At a stat of 1 or less the scaled value is applied unchanged.
    /// </summary>
    public override bool Interact(Entity e) {
        Attributes strReduction = Attributes.PoolAttributes(e.fixedAttributes).MultiplyBy(Attributes.Strength(1)).MultiplyBy(-strengthDecrease);
        if (strReduction.strength > -1 && e.fixedAttributes.strength > 1) {
            strReduction.strength--;
        }
        Attributes conReduction = Attributes.PoolAttributes(e.fixedAttributes).MultiplyBy(Attributes.Constitution(1)).MultiplyBy(-constitutionDecrease);
        if (conReduction.constitution > -1 && e.fixedAttributes.constitution > 1) {
            conReduction.constitution--;
        }
        e.fixedAttributes.Add(strReduction);
        e.fixedAttributes.Add(conReduction);
        e._maxArcaneThreads++;
        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.ARCANE_ENHANCEMENT, e.gameObject);
        e.StartCoroutine(InformChanges(e, strReduction, conReduction));
        return true;
    }

    /// <summary>
    /// The messages are staggered, at 0.3 s and then 0.4 s apart, so the strength, constitution and
    /// thread texts appear one after another. The coroutine runs on the entity, so it stops if that
    /// entity's object is disabled or destroyed.
    /// </summary>
    private IEnumerator InformChanges(Entity e, Attributes strengthReduction, Attributes constitutionReduction) {
        yield return new WaitForSeconds(0.3f);
        e.uiDynamicWorldTextGroup.GenericInformValue(strengthReduction.GetTranslatedDescription(), ColorUtils.DarkRed);
        yield return new WaitForSeconds(0.4f);
        e.uiDynamicWorldTextGroup.GenericInformValue(constitutionReduction.GetTranslatedDescription(), ColorUtils.DarkRed);
        yield return new WaitForSeconds(0.4f);
        e.uiDynamicWorldTextGroup.GenericInformValue("+" + threadIncrease + " " + LanguageManager.Instance.GetTextValue(I18N_ARCANE_THREAD), Color.green);
    }

    public override AudioClip[] GetUsageAudio() {
        return null;
    }

    /// <summary>
    /// The key joins the prefix, the suffix and the start marker, so the suffix ArcaneEnhancement
    /// yields drinkable.ArcaneEnhancement.tooltipStart.
    /// </summary>
    public override string GetToolTip() {
        string toolTipStart = LanguageManager.Instance.GetTextValue(GetI18NKey() + I18N_DRINKABLE_TOOLTIP_START);
        return toolTipStart;
    }
}
