/// <summary>
/// Shout variant that keeps the base energy drain and also deals Shadow damage, rolled from the
/// damageDone dice, to each affected enemy. When revealsStealth is set, it removes stealth or
/// invisibility from invisible targets and shows a message. Its WithSpecifics passes the shared
/// values to the base overload before storing the two extra fields, so damage can only be set
/// through it. The AI override simply defers to the base range check.
/// </summary>
public class DamagingScream : AbstractDemoralizingShout
{
    protected Dice[] damageDone;
    protected bool revealsStealth;

    public DamagingScream(TalentRepository.TalentId talentId, string i18nKey, string iconResource, ActionType actionType, int talentLvl, int cooldown) : base (talentId, i18nKey, iconResource, actionType, talentLvl, cooldown) {
        revealsStealth = false;
    }

    public DamagingScream WithSpecifics(int energyRemove, int duration, Dice[] damageDone, int radius, BaseSpecialEffect.Id fxId, bool revealsStealth, int energyUsed) {
        WithSpecifics(energyRemove, duration, radius, fxId, energyUsed);
        this.damageDone = damageDone;
        this.revealsStealth = revealsStealth;
        return this;
    }

    protected override void DoEffect(Entity actor, Entity target) {
        base.DoEffect(actor, target);

        target.ReduceHitPoints(actor, DamageType.Shadow, Dice.RollSeveral(damageDone), 0, false, true, WeaponType.DamageType.NOT_PHYSICAL);

        if (revealsStealth && actor.IsEnemy(target) && target.IsInvisible())
        {
            target.RemoveStealthOrInvisibility(3);
            target.uiDynamicWorldTextGroup.GenericInform(Stealth.I18N_STEALTH_REMOVED);
        }
    }

    public override bool ExecuteForAIIfPossible(NPC e, out int avoidExecutingForNTicks)
    {
        return base.ExecuteForAIIfPossible(e, out avoidExecutingForNTicks);
    }
}
