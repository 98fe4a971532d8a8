/// <summary>
/// Active talent that attaches the ARCANE_SURGE effect to the actor and adds a temporal modifier
/// that multiplies spell power influence by the configured multiplier. A second use fails while a
/// modifier with the ArcaneSurge id is still on the actor. The AI reaches the same DoAction through
/// DoActionAndUpdate once its checks pass.
/// </summary>
public class ArcaneSurge : ActiveTalent
{

	protected float			powerInfluenceMultiplier;

	public ArcaneSurge(string i18nKey, string iconResource, int talentLvl, float powerInfluenceMultiplier)
		: base(TalentRepository.TalentId.ARCANE_SURGE, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 5)
	{
		actionNeedsTarget			= false;
		this.powerInfluenceMultiplier	= powerInfluenceMultiplier;
	}

	protected override ActionResult DoAction(Entity actor)
	{
		// Uses do not stack: with the modifier already active, the use fails with -1 as its second
		// value and no effect or modifier is made.
		if (actor.HasTemporalModifier (TemporalModifierType.ChangeSpellPowerInfluenceMultiplicative, ModifierId.ArcaneSurge)) {
			return new ActionResult(false, -1, actionType);
		}
		GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.ARCANE_SURGE, actor.gameObject);
		// The factor comes from the constructor, so passing 1.5 gives a modifier carrying 1.5.
		ChangeSpellPowerInfluenceMultiplicativeEffect surgeEffect = new ChangeSpellPowerInfluenceMultiplicativeEffect(1, powerInfluenceMultiplier, ModifierId.ArcaneSurge);
		actor.AddTemporalModifier(surgeEffect);
		// Success reports 0 as its second value, unlike the -1 of the refused path.
		ActionResult result		= new ActionResult(true, 0, actionType);
		return result;
	}

    public override bool HasAIGuideLines()
    {
        return true;
    }

    /// <summary>
    /// Casts when the target is valid, the talent is off cooldown, and the NPC knows spells, has over
    /// half its mana and at least one arcane thread.
    /// </summary>
    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks)
    {
        // Set to 0 on both paths, so this talent never asks the AI to wait.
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
