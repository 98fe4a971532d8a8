/*
 * Drains energy from a stunned entity on every tick, scaled by its speed and stack count, and puts
 * the drain percentage into its translated description ahead of the base text.
 */
using SmartLocalization;
using UnityEngine;

public class StunnedEffect : BaseTemporalModifier
{
    private static readonly string I18N_STUN_EFFECT_DESC_PREFIX = "stun.effect.desc.prefix";

    private static readonly ModifierType[] modTypes = { TemporalModifierType.Stunned };
    
    private float energyChangePercentage;

    public StunnedEffect(StatusEffect.Id statusEffect, float energyChangePercentage, int timeToLive, int maxStacks, ModifierId modifierId) : base(statusEffect, timeToLive, maxStacks, modifierId)
    {
        this.energyChangePercentage = energyChangePercentage;
    }

    protected StunnedEffect( JsonStunnedEffect json  ) : base( json )
    {
        this.energyChangePercentage = json.energyChangePercentage;
    }

    public override void TickStacks(Entity entity)
    {
        // Example: energyChangePercentage 0.25 and speed 12 give 3 energy per stack, and with two
        // entries in ttls the entity loses 6. Abs keeps a negative speed from turning the drain
        // into a gain.
        int energy = Mathf.RoundToInt( energyChangePercentage * Mathf.Abs( entity.GetSpeed() ) );
        entity.ChangeEnergyAndInform( -energy * ttls.Count );
        // Runs after the drain, so the stack count read above is the count before this tick.
        base.TickStacks(entity);
    }

    public float GetEnergyChangePercentage()
    {
        return energyChangePercentage;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ITemporalModifier Instantiate()
    {
        return new StunnedEffect( statusEffect, energyChangePercentage, timeToLive, maxStacks, modifierId );
    }

    public override ISmartJson<BaseModifier> GetJson()
    {
        return new JsonStunnedEffect( this );
    }

    public override string GetTranslatedDescription()
    {
        // The percentage is formatted by TranslateUtils and placed between the prefix text and the
        // base description.
        string desc = LanguageManager.Instance.GetTextValue( I18N_STUN_EFFECT_DESC_PREFIX ) + TranslateUtils.FormatAsPercentage( energyChangePercentage ) + ". " + base.GetTranslatedDescription();

        return desc;
    }

    public class JsonStunnedEffect : JsonBaseTemporalModifier
    {
        public float energyChangePercentage;

        public JsonStunnedEffect()
        {

        }

        public JsonStunnedEffect( StunnedEffect modifier ) : base( modifier )
        {
            this.energyChangePercentage = modifier.energyChangePercentage;
        }

        public override BaseModifier BuildOriginal()
        {
            return new StunnedEffect( this );
        }
    }
}
