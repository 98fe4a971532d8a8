/*
 * Shields an entity by zeroing positive incoming damage for a set number of hits, which are
 * counted through the base lifetime rather than by turns. ChangeDamageRecieved ages the effect
 * once per deflected hit, while TickStacks does nothing. An FX attached in SetUp is told after
 * each hit whether the shield is gone, and told again when End runs.
 */
using System;

public class DivineAegisEffect : BaseTemporalModifier, IChangeDamageRecievedEffect, IEffectHasLoadSetup {
    private static readonly string I18N_DEFLECTED = "damage.deflected";
    private static readonly string I18N_SHIELD_DESTROYED = "aegis.destroyed";

    static readonly ModifierType[] modTypes = new ModifierType[] { TemporalModifierType.ChangeDamageRecieved };

    Action<bool> DestroyFX = null;

    public DivineAegisEffect(ModifierId modifierId, int numHitsDeflected, Entity entity) : base(StatusEffect.Id.DivineAegis, numHitsDeflected, 1, modifierId) {
        SetUp(entity);
    }

    protected DivineAegisEffect(JsonDivineAegisEffect json) : base(json) {
    }

    public void SetUp(Entity e) {
        // The FX is attached only when a real entity is given and ttls holds at most one entry,
        // and the returned callback is kept to drive the FX later. The JSON constructor and
        // Instantiate pass no entity, so their instances have no FX until SetUp is called with
        // one.
        if(e != null && ttls.Count <= 1) {
            DestroyFX = GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.DIVINE_AEGIS_FX, e.gameObject);
        }
    }

    public override void TickStacks(Entity entity) {
        //This effect has a unique character, it's set up when the damage is deflected in ChangeDamageRecieved, not here.
    }

    public float ChangeDamageRecieved(Entity entity, Entity attacker, float damage, DamageType damageType, out bool ignoreMessasge) {
        ignoreMessasge = false;
        if(damage > 0 && IsAlive()) { //We are dead if entity has taken damage, at the end of the damage phase.
            entity.uiDynamicWorldTextGroup.GenericInformValue(SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DEFLECTED), UnityEngine.Color.cyan);

            ignoreMessasge = true;
            base.TickStacks(entity); //Remove stacks after damage is deflected

            // Example: a hit of 15 returns 0, while damage of 0 or less is returned unchanged and
            // leaves the shield as it is.
            damage = 0;

            if (DestroyFX != null) {
                DestroyFX(!IsAlive());
                if (!IsAlive()) {
                    entity.uiDynamicWorldTextGroup.GenericInform(I18N_SHIELD_DESTROYED, UnityEngine.Color.cyan);
                }
            }
        }
        // Renders and UI are refreshed on every call, whether or not the hit was deflected.
        entity.UpdateRendersAndUI();
        return damage;
    }

    public override void End(Entity owner) {
        base.End(owner);
        if (DestroyFX != null) {
            DestroyFX(true);
        }
    }

    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }


    public override ITemporalModifier Instantiate() {
        return new DivineAegisEffect(modifierId, timeToLive, null);
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonDivineAegisEffect(this);
    }

    public class JsonDivineAegisEffect : JsonBaseTemporalModifier {
        public JsonDivineAegisEffect() { }

        public JsonDivineAegisEffect(DivineAegisEffect modifier) : base(modifier) {
        }

        public override BaseModifier BuildOriginal() {
            return new DivineAegisEffect(this);
        }
    }
}
