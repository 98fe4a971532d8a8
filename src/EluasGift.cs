/*
 * Casts a self-buff that attaches three temporal modifiers sharing one modifier id and duration: a
 * multiplicative armor value change, an armor coverage change and a resistance change across every
 * resistable damage type. WithSpecifics supplies the multipliers, duration, cooldown and visual
 * effect. Until it is called, every multiplier is 1, the duration is 1 and the effect id is NONE,
 * so casting changes nothing visible.
 */
using UnityEngine;

public class EluasGift : ActiveTalent {

    protected float armorMultModifier;
    protected float resistMultModifier;
    protected float armorCoverageMultModifier;
    protected ModifierId modifierId;
    protected BaseSpecialEffect.Id fx;
    protected int ttl;

    public EluasGift(string i18nKey, string iconResource, int talentLvl, ModifierId modifierId)
       : base(TalentRepository.TalentId.THOROS_ENCHANTMENT, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 8640) {
        actionNeedsTarget = false;
        fx = BaseSpecialEffect.Id.NONE;
        armorMultModifier = 1f;
        resistMultModifier = 1f;
        armorCoverageMultModifier = 1f;
        ttl = 1;
        this.modifierId = modifierId;
    }

    public EluasGift WithSpecifics(float armorMultModifier, float resistMultModifier, float armorCoverageMultModifier, int ttl, int cooldown, BaseSpecialEffect.Id fx) {
        this.armorMultModifier = armorMultModifier;
        this.resistMultModifier = resistMultModifier;
        this.armorCoverageMultModifier = armorCoverageMultModifier;
        this.cooldown = cooldown;
        this.ttl = ttl;
        this.fx = fx;
        return this;
    }


    protected override ActionResult DoAction(Entity actor) {
        // Recasting is refused while any modifier with this id is still active, so the three
        // effects cannot stack. The failed result carries -1 energy.
        if (actor.HasTemporalModifier(modifierId)) {
            return new ActionResult(false, -1, actionType);
        }

        if (fx != BaseSpecialEffect.Id.NONE) {
            GameManager.instance.fxManager.CreateFXAndAttach(fx, actor.gameObject);
        }

        ChangeArmorValueMultiplicativeEffect damageMult = new ChangeArmorValueMultiplicativeEffect(ttl, armorMultModifier, modifierId, StatusEffect.Id.EluasGift);
        // Only the armor value effect gets the per-tick visual; the coverage and resistance
        // effects are added without one.
        damageMult.WithSpecialEffectOnTick(BaseSpecialEffect.Id.ELUAS_GIFT_ON_TICK);
        actor.AddTemporalModifier(damageMult);
        ChangeItemArmorCoverageMultiplicativeEffect armMultCoverage = new ChangeItemArmorCoverageMultiplicativeEffect(ttl, armorCoverageMultModifier, modifierId, StatusEffect.Id.EluasGiftCoverage);
        actor.AddTemporalModifier(armMultCoverage);
        ChangeResistancesMultiplicativeEffect changeMultResEffect = new ChangeResistancesMultiplicativeEffect(modifierId, StatusEffect.Id.EluasGiftResistances, resistMultModifier, DamageType.GetAllResistableTypeIds(), ttl);
        actor.AddTemporalModifier(changeMultResEffect);

        // A successful cast reports zero energy used.
        ActionResult result = new ActionResult(true, 0, actionType);

        return result;
    }



}
