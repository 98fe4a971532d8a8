/*
 * An earth bolt that damages the entity on the target tile straight away and can drain its energy.
 * An optional energy change range set through WithEnergyChangeForTarget drives the drain. After
 * damage, a projectile effect is drawn to the entity, or to the tile when the bolt was dodged or
 * killed the target. It has no player description.
 */
using UnityEngine;
using SmartLocalization;

public class SunBoltSpell : OffensiveSpell {

    private int minEnergyChange;
    private int maxEnergyChange;

    public SunBoltSpell(int manaCost, int baseMinRange, int baseMaxRange, 
                int baseFlatDamage, Dice[] baseDiceDamage) :
        base(SpellTemplate.Id.SunBolt, manaCost, baseMinRange, baseMaxRange, SpellTemplate.SchoolType.Earth, baseFlatDamage, baseDiceDamage) {
        
        // Zero for both bounds turns the energy drain off.
        this.minEnergyChange = 0;
        this.maxEnergyChange = 0;
    }

    /// <summary>
    /// Returns this, so the energy range can be chained straight after the constructor.
    /// </summary>
    public SunBoltSpell WithEnergyChangeForTarget(int minEnergyChange, int maxEnergyChange) {
        this.minEnergyChange = minEnergyChange;
        this.maxEnergyChange = maxEnergyChange;
        return this;
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem) {

        Entity target = targetTile.entity;

        // Unlike ShadowRay, damage and dodge resolve at once, before the projectile effect is
        // created.
        bool dodged = Formulas.GetSpellDodgeSuccessfullAndInform(target, actor, spellLevel);

        bool died = false;
        if (!dodged) {
            float damage = baseFlatDamage + Dice.RollSeveral(baseDiceDamage);
            damage *= GetDamageModifier(actor, spellLevel);
            bool wasCritical = Formulas.SpellWasCritical(actor);
            if (wasCritical) {
                // A critical hit doubles the damage.
                damage *= 2;
            }

            int roundedDmg = Mathf.RoundToInt(damage);

            died = target.ReduceHitPointsFromMagic(actor, DamageType.Nature, roundedDmg, 0, wasCritical, false);
            
            // Only a bolt that was not dodged drains energy.
            if (minEnergyChange != 0 || maxEnergyChange != 0) {
                // The rolled value is negated, so a positive range removes energy. Unity's integer
                // Random.Range excludes its upper bound: a range of 5 and 10 removes 5 to 9
                // energy.
                int amount = -Random.Range(minEnergyChange, maxEnergyChange);
                target.ChangeEnergyAndInform(amount);
            }
        }

        // If the bolt was dodged or the target died, the projectile flies to the tile rather than
        // the entity.
        GameManager.instance.fxManager.CreateProjectilFXAt(BaseSpecialEffect.Id.THARANTUM_SUN_BOLT, 
                    actor.tile,
                    dodged || died ? targetTile.gameObject : target.gameObject
                );


        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost,  ActionType.SpellCast);
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel) {
        Debug.LogError("The SunBoltSpell is not a player optainable spell");
        return string.Empty;
    }
}
