/*
 * Keeps its owner stealthed with one stack whose duration advances only when an enemy spots it.
 * Each tick rolls a discovery chance for every enemy, non-object entity on the owner's visible
 * tiles. A success shows who spotted the owner, clears an NPC's lastStealthedTile and calls the
 * base tick. GetModifierValue reports healthRegenModifier.
 */
using SmartLocalization;
using UnityEngine;



public class StealthEffect : BaseTemporalModifier , IValueModifier<float>
{
    protected static readonly string I18N_SPOTED_BY = "stealth.discovered";

    private static readonly ModifierType[] modTypes = { TemporalModifierType.Stealth };

    protected float healthRegenModifier;
    protected float discoverChanceReductionModifier;

    /// <summary>
    /// Starts with one tick to live and one stack. The defaults of 0 regen and 1 for discovery
    /// reduction hold until SetSpecifics replaces them.
    /// </summary>
    public StealthEffect( StatusEffect.Id statusEffect, ModifierId modifierUniqueId) : base( statusEffect, 1,1,modifierUniqueId)
    {
        healthRegenModifier = 0;
        discoverChanceReductionModifier = 1;
    }

    protected StealthEffect( JsonStealthEffect json  ) : base ( json )
    {
        this.healthRegenModifier = json.healthRegenModifier;
        this.discoverChanceReductionModifier = json.discoverChanceReductionModifier;
    }

    /// <summary>
    /// Returns this, so a new instance can be configured in one expression, as Instantiate does.
    /// </summary>
    public StealthEffect SetSpecifics( float healthRegenModifier, float discoverChanceReductionModifier )
    {
        this.healthRegenModifier = healthRegenModifier;
        this.discoverChanceReductionModifier = discoverChanceReductionModifier;

        return this;
    }

    public override void TickStacks( Entity entity )
    {
        // Nothing happens once ttls is empty.
        if( ttls.Count > 0 )
        {
            // check if we can see the stealthed entity from our current pos.
            foreach( Tile tile in entity.canView )
            {
                // Each visible enemy gets its own roll against Formulas.GetStealthDiscoverChance.
                // With two enemies in view both rolls may succeed in one tick, and base.TickStacks
                // then runs once per success.
                if( tile.HasEntity() && tile.entity.IsEnemy( entity ) && tile.entity.entityTier != EntityTier.Object && Random.value < Formulas.GetStealthDiscoverChance( entity, tile.entity, discoverChanceReductionModifier ) )
                {
                    entity.uiDynamicWorldTextGroup.GenericInformValue( LanguageManager.Instance.GetTextValue( I18N_SPOTED_BY ) + tile.entity.GetTranslatedName() + "!");

                    // The cast is needed because lastStealthedTile is reached through NPC; it is
                    // cleared on discovery.
                    if( entity is NPC )
                    {
                        ((NPC)entity).lastStealthedTile = null;
                    }

                    base.TickStacks( entity );
                }
            }
        }
    }

    public override void OnLastTick(Entity entity)
    {
        base.OnLastTick(entity);
    }

    public float GetModifierValue(Entity mOwner)
    {
        return healthRegenModifier;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ITemporalModifier Instantiate()
    {
        return new StealthEffect( statusEffect, modifierId ).SetSpecifics( healthRegenModifier, discoverChanceReductionModifier );
    }

    public override ISmartJson<BaseModifier> GetJson()
    {
        return new JsonStealthEffect( this );
    }

    public class JsonStealthEffect : JsonBaseTemporalModifier
    {
        public float healthRegenModifier;
        public float discoverChanceReductionModifier;

        public JsonStealthEffect()
        {

        }

        public JsonStealthEffect( StealthEffect modifier ) : base( modifier )
        {
            this.healthRegenModifier = modifier.healthRegenModifier;
            this.discoverChanceReductionModifier = modifier.discoverChanceReductionModifier;
        }

        public override BaseModifier BuildOriginal()
        {
            return new StealthEffect( this );
        }
    }
}
