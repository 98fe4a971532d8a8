/*
 * Area talent that applies an energy drain over time to every enemy, non-object entity found
 * around the actor within RADIUS, then plays an effect on the actor's tile. Subclasses configure
 * the fields either in their constructors or through WithSpecifics. DoEffect is the per-target
 * hook that derived talents extend. NPCs use the talent when their current target is within the
 * radius.
 */
using System.Collections.Generic;

public class AbstractDemoralizingShout : ActiveTalent
{
    protected int MAX_NUM_STACK;
    protected int ENERGY_REMOVE;
    protected int DURATION;
    protected int RADIUS;
    protected int energyUsed;
    protected BaseSpecialEffect.Id specialEffectId;

    public AbstractDemoralizingShout(TalentRepository.TalentId talentId, string i18nKey, string iconResource, ActionType actionType, int talentLvl, int cooldown) : base(talentId, i18nKey, iconResource, actionType, talentLvl, cooldown) {
        actionNeedsTarget = false;
        MAX_NUM_STACK = 1;
        this.energyUsed = 800;
    }

    public AbstractDemoralizingShout WithSpecifics(int energyRemove, int duration, int radius, BaseSpecialEffect.Id fxId, int energyUsed) {
        // Stored negated, so this method takes a positive amount (500 becomes -500), while
        // subclass constructors assign the negative value directly.
        ENERGY_REMOVE = -energyRemove;
        DURATION = duration;
        RADIUS = radius;
        this.specialEffectId = fxId;
        this.energyUsed = energyUsed;
        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        Tile executorTile = actor.tile;
        HashSet<Tile> around = Tile.GetAround(executorTile, RADIUS, true);

        foreach (Tile t in around)
        {
            Entity e = t.entity;
            if (e != null &&
                e.IsEnemy(actor) &&
                e.entityTier.id != EntityTier.Id.Object)
            {
                DoEffect(actor, e);
            }
        }

        GameManager.instance.fxManager.CreateFXAt(specialEffectId, executorTile.transform.position);

        // The cost is energyUsed rather than actionType.baseEnergyCost. It is 800 unless
        // WithSpecifics or a subclass changes it.
        ActionResult actionResult = new ActionResult(true, energyUsed, actionType);
        return actionResult;
    }

    protected virtual void DoEffect(Entity actor, Entity target) {
        // The same negative ENERGY_REMOVE feeds both the floating text and the modifier, so the
        // shown and applied values match.
        ChangeEnergyOverTimeEffect energyRemoval = new ChangeEnergyOverTimeEffect(StatusEffect.Id.Tired, ENERGY_REMOVE, DURATION, MAX_NUM_STACK, ModifierId.DemoralizingShout);
        target.uiDynamicWorldTextGroup.InformEnergyChange(ENERGY_REMOVE, DURATION);
        target.AddTemporalModifier(energyRemoval);
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC e, out int avoidExecutingForNTicks)
    {
        avoidExecutingForNTicks = 0;
        // Eight-side distance counts diagonals as one step, and a target exactly RADIUS away still
        // qualifies.
        if (e.currentTarget != null && TargetValid(e, e.currentTarget.tile) && e.currentTarget != null && Tile.EightSideDistance(e.tile, e.currentTarget.tile) <= RADIUS) {
            DoActionAndUpdate(e);
            return true;
        }
        return false;
    }

}
