/*
 * Turns damage received by its owner into damage to the attacker. ChangeDamageRecieved deals a
 * share of the hit back as Arcane damage and returns 0 for the owner. SetUp attaches an FX to the
 * owner, and its callback is invoked on the last tick; a second FX marks the attacker.
 */
using UnityEngine;


public class ReflectDamageRecievedEffect : BaseTemporalModifier, IChangeDamageRecievedEffect, IEffectHasLoadSetup
{
    private static readonly ModifierType[] modTypes = { TemporalModifierType.ChangeDamageRecieved };

    protected float percentageReflected;
    protected int ttl;

    protected BaseSpecialEffect.Id fxOnSelf;
    protected BaseSpecialEffect.Id fxOnTarget;

    private System.Action<bool> OnHitAction;

    public ReflectDamageRecievedEffect( StatusEffect.Id statusEffectId, ModifierId modifierId, int ttl, float percentageReflected, Entity entity, BaseSpecialEffect.Id fxOnSelf, BaseSpecialEffect.Id fxOnTarget) : base( statusEffectId, ttl, 1, modifierId)
    {
        this.percentageReflected = percentageReflected;

        this.fxOnSelf = fxOnSelf;
        this.fxOnTarget = fxOnTarget;

        SetUp( entity );
    }

    protected ReflectDamageRecievedEffect( JsonReflectDamageRecievedEffect json ) : base( json )
    {
        this.percentageReflected = json.percentageReflected;

        this.fxOnSelf = json.fxOnSelf;
        this.fxOnTarget = json.fxOnTarget;
    }

    /// <summary>
    /// The main constructor calls this, but the JSON constructor does not. A loaded effect
    /// therefore has no owner FX or callback until SetUp runs with the entity.
    /// </summary>
    public void SetUp(Entity e)
    {
        if( e != null )
        {
            OnHitAction = GameManager.instance.fxManager.CreateFXAndAttach( fxOnSelf, e.gameObject);
        }
        else
        {
            Debug.LogWarning( "Entity was null during setup!" );
        }
    }

    public override void OnLastTick( Entity entity )
    {
        base.OnLastTick( entity );

        if( OnHitAction != null )
        {
            OnHitAction(true);
        }
    }

    public float ChangeDamageRecieved( Entity entity, Entity attacker, float damage, DamageType damageType, out bool ignoreMessasge)
    {
        // Reflection needs a living attacker other than the owner. With no attacker, a dead
        // attacker or self-damage, nothing is reflected, but the method still returns 0.
        if( attacker != null && !attacker.IsDead() && entity != attacker )
        {
            // Example: 40 incoming damage with percentageReflected 0.25 gives 10 damage to the
            // attacker.
            int reflectedDamage = Mathf.RoundToInt(damage * percentageReflected );

            attacker.ReduceHitPoints( entity, DamageType.Arcane, reflectedDamage,0, false, WeaponType.DamageType.NOT_PHYSICAL );

            if( fxOnTarget != BaseSpecialEffect.Id.NONE )
            {
                // The reflected hit may kill the attacker, so death is checked after
                // ReduceHitPoints. A dead attacker gets the FX placed at its tile coordinates
                // instead of attached to its game object.
                if( attacker.IsDead() )
                {
                    GameManager.instance.fxManager.CreateFXAt( fxOnTarget, new Vector3( attacker.tile.x, attacker.tile.y) );
                }
                else
                {
                    GameManager.instance.fxManager.CreateFXAndAttach( fxOnTarget, attacker.gameObject );
                }
            }
        }

        entity.UpdateRendersAndUI();
        ignoreMessasge = false;
        // Every path returns 0, so the hit is reduced to no damage for the owner.
        return 0;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ITemporalModifier Instantiate()
    {
        return new ReflectDamageRecievedEffect( statusEffect, modifierId, timeToLive, percentageReflected, null, fxOnSelf, fxOnTarget);
    }

    public override ISmartJson<BaseModifier> GetJson()
    {
        return new JsonReflectDamageRecievedEffect( this );
    }

    public class JsonReflectDamageRecievedEffect : JsonBaseTemporalModifier
    {
        public float percentageReflected;

        public BaseSpecialEffect.Id fxOnSelf;
        public BaseSpecialEffect.Id fxOnTarget;

        public JsonReflectDamageRecievedEffect()
        {
            
        }

        public JsonReflectDamageRecievedEffect( ReflectDamageRecievedEffect modifier ) : base( modifier )
        {
            this.percentageReflected = modifier.percentageReflected;

            this.fxOnSelf = modifier.fxOnSelf;
            this.fxOnTarget = modifier.fxOnTarget;
        }

        public override BaseModifier BuildOriginal()
        {
            return new ReflectDamageRecievedEffect( this );
        }
    }
}
