/*
 * Temporary talent effect that lowers movement cost and, on melee hits, drains the target's energy
 * and can follow up with a second strike from behind the target. PutEffect is the entry point: it
 * applies the drain, optionally schedules the extra attack and a move past the target, and then
 * calls TickAll. During that move the global movement animation is sped up. The speed saved
 * beforehand is restored by OnFXDestroyAction when the attached ultimate effect is destroyed. The
 * sprint's own visual effect is attached in SetUp and destroyed on the last tick.
 */
using UnityEngine;

public class AssassinsSprintEffect : BaseTemporalModifier, IChangeMovementCost, IPutEffectOnTargetModifier, IEffectHasLoadSetup {
    /// <summary>
    /// Length of the follow-up animation, used as the scheduling lock and the attack delay
    /// parameter; divided by 4 it gives the sped-up animation speed of 0.1.
    /// </summary>
    private static readonly float ANIMATION_LENGHT = 0.4f;
    private static readonly ModifierType[] modTypes = new ModifierType[]{ TemporalModifierType.PutTemporalEffectOnTargetModifier };

    protected float movingCostModifier;
    protected int baseEnergyReductionOnHit;
    protected bool doesAnotherAttackFromBehind;

    private System.Action<bool> DestroyEffect;
    /// <summary>
    /// Movement animation speed saved before the first speed-up; -1 means nothing has been saved
    /// yet.
    /// </summary>
    private float configuratedMovementSpeed;


    public AssassinsSprintEffect(ModifierId modifierId, int ttl, Entity actor)
      : base(StatusEffect.Id.AssassinsSprint, ttl, 1, modifierId) {
          SetUp(actor);
    }

    /// <summary>
    /// A null JSON leaves the specifics at their defaults, and no visual effect is attached here.
    /// </summary>
    protected AssassinsSprintEffect(JsonAssassinsSprinthEffect json) : base(json) {
        if (json != null) {
            this.movingCostModifier = json.movingCostModifier;
            this.baseEnergyReductionOnHit = json.baseEnergyReductionOnHit;
            this.doesAnotherAttackFromBehind = json.doesAnotherAttackFromBehind;
        }
    }

    /// <summary>
    /// Returns this so the call can be chained onto construction, as Instantiate does.
    /// </summary>
    public AssassinsSprintEffect SetSpecifics(float movingCostModifier, int baseEnergyReductionOnHit, bool doesAnotherAttackFromBehind){
    	this.movingCostModifier = movingCostModifier;
    	this.baseEnergyReductionOnHit = baseEnergyReductionOnHit;
    	this.doesAnotherAttackFromBehind = doesAnotherAttackFromBehind;
    	return this;
    }

    public void SetUp(Entity actor) {
        // Resets the saved speed to the not-yet-saved marker.
        configuratedMovementSpeed = -1;
        if (actor != null) {
            DestroyEffect = GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.ASSASSINS_SPRINT, actor.gameObject);
        } else {
            Debug.LogWarning("Entity was null during setup!");
        }
    }

    public float GetMovementCostModifier() {
        return this.movingCostModifier;
    }

    public void PutEffect(Entity from, Entity target, float effectStrenght, WeaponType weaponType, bool wasCrit) {
        // An expired effect only ticks and does nothing else.
        if (!IsAlive()) {
            TickAll(from);
            return;
        }
        if (weaponType.DoesDamageType (WeaponType.DamageType.MELEE)) {
            // Energy drops by the attacker's strength plus the fixed reduction; for example,
            // strength 5 and reduction 3 take 8 energy.
            target.ChangeEnergyAndInform(-from.GetCurrentAttributes().strength - baseEnergyReductionOnHit);
            if (doesAnotherAttackFromBehind) {
                // Doubling the vector from attacker to target and adding it to the attacker's tile
                // gives the tile as far beyond the target as the attacker stands before it; for an
                // adjacent target, that is the tile directly behind it.
                int[] offBalanceDirection = ExtendedMath.MultiplyIntVector(from.tile.GetVectorToTile(target.tile), 2);
                Tile behindTile = from.tile + offBalanceDirection;
                // The follow-up needs an existing walkable tile there and a target that survived
                // the first hit.
                if (behindTile != null && behindTile.EntityCanWalkTo() && !target.IsDead()) {
                    from.DelayedMeleeAttack(target, 1.0f, true, true, ANIMATION_LENGHT, from.currentlyEquiped.GetMeleeAttackingItems(), 3f);
                    // The speed is saved only once, so the original speed is kept if this runs
                    // again before the callback has restored it.
                    if (configuratedMovementSpeed < 0) {
                        configuratedMovementSpeed = MovingObject.GetMovementAnimationSpeed();
                    }
                    from.LockSheduling(ANIMATION_LENGHT);
                    MovingObject.ChangeMovementAnimationSpeed(ANIMATION_LENGHT / 4f);

                    // OnFXDestroyAction is passed as the destroy callback, so the animation speed
                    // returns to the saved value when this effect ends.
                    GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.ASSASSINS_SPRINT_ULTIMATE, from.gameObject, this.OnFXDestroyAction);

                    from.AttemptMove(behindTile, ActionType.TalentAction, true);
                }
            }
        }
        // Every path through PutEffect ends in TickAll.
        TickAll(from);
    }

    public override void OnLastTick(Entity entity) {
        DestroyEffect(true);
        base.OnLastTick(entity);
    }

    public void OnFXDestroyAction(GameObject fxGameObject) {
        MovingObject.ChangeMovementAnimationSpeed (configuratedMovementSpeed);
    }

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ITemporalModifier Instantiate () {
		// The id, lifetime and the specifics set by SetSpecifics are copied.
		return new AssassinsSprintEffect(modifierId, timeToLive, null).SetSpecifics(movingCostModifier, baseEnergyReductionOnHit, doesAnotherAttackFromBehind);
	}

    public override ISmartJson<BaseModifier> GetJson () {
        return new JsonAssassinsSprinthEffect(this);
    }


    public class JsonAssassinsSprinthEffect : JsonBaseTemporalModifier {
		public float movingCostModifier;
		public int baseEnergyReductionOnHit;
		public bool doesAnotherAttackFromBehind;

		public JsonAssassinsSprinthEffect() { }

		public JsonAssassinsSprinthEffect(AssassinsSprintEffect modifier) : base (modifier) {
			if (modifier != null) {
				this.movingCostModifier = modifier.movingCostModifier;
				this.baseEnergyReductionOnHit = modifier.baseEnergyReductionOnHit;
				this.doesAnotherAttackFromBehind = modifier.doesAnotherAttackFromBehind;
			}
		}

        public override BaseModifier BuildOriginal() {
            return new AssassinsSprintEffect(this);
        }
    }
}
