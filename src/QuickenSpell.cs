/// <summary>
/// Active talent that attaches the QUICKEN_SPELL effect to the actor and adds a QuickenSpellEffect
/// temporal modifier with the QuickenSpell id. Apart from the effect type, the FX and the last
/// base-constructor argument (1 here, 5 in ArcaneSurge), its use and AI paths follow ArcaneSurge
/// step for step.
/// </summary>
public class QuickenSpell : ActiveTalent
{

	public QuickenSpell(string i18nKey, string iconResource, int talentLvl = 1)
		: base(TalentRepository.TalentId.QUICKEN_SPELL, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 1)
	{
		actionNeedsTarget			= false;
	}

	protected override ActionResult DoAction(Entity actor)
	{
		// The use is refused with -1 while the modifier is still on the actor, so it never stacks.
		if (actor.HasTemporalModifier (TemporalModifierType.QuickenSpell, ModifierId.QuickenSpell)) {
			return new ActionResult(false, -1, actionType);
		}
		GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.QUICKEN_SPELL, actor.gameObject);
		QuickenSpellEffect quickenSpellEffect = new QuickenSpellEffect(1, ModifierId.QuickenSpell);
		actor.AddTemporalModifier(quickenSpellEffect);
		ActionResult result		= new ActionResult(true, 0, actionType);
		return result;
	}

    public override bool HasAIGuideLines()
    {
        return true;
    }

    /// <summary>
    /// Casts only with a valid target and off cooldown, when a spell caster has over
    /// half its mana and a thread.
    /// </summary>
    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks)
    {
        // Both outcomes leave the wait at 0 ticks.
        avoidCastingForNTicks = 0;
        if (TargetValid(npc, npc.targetedTile) &&
        !OnCooldown()
        && (npc.knownSpells.Count > 0 && npc.mana > npc.maxMana / 2f && npc.GetArcaneThreadsAmount() >= 1))
        {
            DoActionAndUpdate(npc);
            return true;
        }
        return false;
    }
}
