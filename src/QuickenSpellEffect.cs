/*
 * Temporal modifier that only carries spell cost factors: callers read 0.5 from
 * GetManaCostModifier and 0 from both the energy cost and the spell power getters.
 */
using UnityEngine;


/**
 * This temporal modifier halves the mana cost of spells
 */
public class QuickenSpellEffect : BaseTemporalModifier
{
    private static readonly ModifierType[] modTypes = { TemporalModifierType.QuickenSpell };

    public QuickenSpellEffect( int timeToLive, ModifierId modifierId) : base( StatusEffect.Id.QuickenSpellEffect, timeToLive, 1, modifierId)
    {

    }

    protected QuickenSpellEffect( JsonQuickenSpellEffect json  ) : base (json)
    {

    }

    /// <summary>
    /// Does not call base.TickStacks, so none of the base tick's work runs for this effect.
    /// </summary>
    public override void TickStacks(Entity entity)
    {
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ITemporalModifier Instantiate()
    {
        // Copies only timeToLive and modifierId, since the status effect id is fixed by the
        // constructor.
        return new QuickenSpellEffect( timeToLive, modifierId );
    }

    public override ISmartJson<BaseModifier> GetJson()
    {
        return new JsonQuickenSpellEffect( this );
    }

    public float GetManaCostModifier()
    {
        return 0.5f;
    }

    public float GetEnergyCostModifier()
    {
        return 0f;
    }

    public float GetSpellPowerInfluence()
    {
        return 0f;
    }

    public class JsonQuickenSpellEffect : JsonBaseTemporalModifier
    {
        public JsonQuickenSpellEffect()
        {

        }

        public JsonQuickenSpellEffect( QuickenSpellEffect effect ) : base( effect)
        {
            
        }

        public override BaseModifier BuildOriginal()
        {
            return new QuickenSpellEffect( this );
        }
    }
}
