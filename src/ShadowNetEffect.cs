/*
 * Nets its owner. DoInitialFX tints the body purple, GetNettedAgilityChange reports 0.7, and the
 * tint is reset to white on the tick after which the effect is no longer alive.
 */
using UnityEngine;

public class ShadowNetEffect : BaseTemporalModifier
{
    private static readonly ModifierType[] modTypes = { TemporalModifierType.Netted };

    public ShadowNetEffect( int timeToLive, ModifierId modifierId ) : base( StatusEffect.Id.Netted, timeToLive, 1, modifierId )
    {
        
    }

    protected ShadowNetEffect( JsonShadowNetEffect json  ) : base( json )
    {

    }

    public void DoInitialFX( Tile t )
    {
        if (t.HasEntity())
        {
            t.entity.bodyHandler.ChangeColor(ColorUtils.Purple);
        }
    }

    public float GetNettedAgilityChange()
    {
        return 0.7f;
    }

    public void UnNet( Entity e )
    {
        // Keeps ticking until IsAlive is false, so the final tick restores the color. The loop
        // ends only if base ticks eventually end the effect.
        while (IsAlive())
        {
            TickStacks( e );
        }
    }

    public override void TickStacks( Entity entity )
    {
        base.TickStacks( entity );

        // This is checked after base.TickStacks, so the color resets on the same tick that ends
        // the effect.
        if (!IsAlive())
        {
            entity.bodyHandler.ChangeColor(new Color(1f, 1f, 1f));
        }
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ITemporalModifier Instantiate()
    {
        return new ShadowNetEffect( timeToLive, modifierId );
    }

    public override ISmartJson<BaseModifier> GetJson()
    {
        return new JsonShadowNetEffect( this );
    }

    public class JsonShadowNetEffect : JsonBaseTemporalModifier
    {
        public JsonShadowNetEffect()
        {

        }

        public JsonShadowNetEffect( ShadowNetEffect modifier) : base( modifier )
        {
            
        }

        public override BaseModifier BuildOriginal()
        {
            return new ShadowNetEffect( this );
        }
    }
}
