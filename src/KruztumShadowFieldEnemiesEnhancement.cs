using System.Collections.Generic;

/**
 * This is a descendant of the ChangeAnyDamageRecievedEffect.
 * 
 * It just has a method to check if we're at one of the levels where this protects the structure from damage, and if we're not,
 * it does the basic change damage recieved
 * 
 * if we are in a level where its a structure to defend, this does nothing, unless the power field was removed
 */

public class KruztumShadowFieldEnemiesEnhancement : ChangeAnyDamageRecievedEffect
{
    protected HashSet<string> levelsWhereItAffects;

    public KruztumShadowFieldEnemiesEnhancement(float damageChangeModifier) : base( ModifierId.KruztumShadowFieldEnemiesEnhancement, StatusEffect.Id.KruztumShadowFieldEnemiesEnhancement, damageChangeModifier, 1 )
    {
        this.damageChangeModifier = damageChangeModifier;
    }

    protected KruztumShadowFieldEnemiesEnhancement( JsonKruztumShadowFieldEnemiesEnhancement json) : base(json)
    {
        if( json != null )
        {
            this.damageChangeModifier = json.damageChangeModifier;
        }
    }

    /// <summary>
    /// The level set is built lazily on the first tick; it is not saved, so a loaded effect builds
    /// it again.
    /// </summary>
    public void CheckLevelsWhereItAffectsStructure()
    {
        if( levelsWhereItAffects == null )
        {
            levelsWhereItAffects = new HashSet<string>();

            levelsWhereItAffects.Add( LevelMetaInfo.KRUZTUM_SHADOW_TOWER_0.id );
            levelsWhereItAffects.Add( LevelMetaInfo.KRUZTUM_SHADOW_TOWER_1.id );
            levelsWhereItAffects.Add( LevelMetaInfo.KRUZTUM_SHADOW_TOWER_2.id );
            levelsWhereItAffects.Add( LevelMetaInfo.KRUZTUM_SHADOW_TOWER_3.id );
            levelsWhereItAffects.Add( LevelMetaInfo.KRUZTUM_SHADOW_TOWER_4.id );
            levelsWhereItAffects.Add( LevelMetaInfo.KRUZTUM_SHADOW_TOWER_BOSS.id );
        }
    }

    public override void TickStacks(Entity entity)
    {
        CheckLevelsWhereItAffectsStructure();

        // Ticks (and so changes damage) outside the tower levels always, and inside them only when
        // the power field was removed.
        if( GameManager.instance.currentGameInfo.lockedDwarfChoice == StoryManager.LOCKED_DWARF_CHOICE.RemovePowerField || !levelsWhereItAffects.Contains( GameManager.instance.GetCurrentLevel().levelId ) )
        {
            base.TickStacks( entity );
        }  
    }

    public override ISmartJson<BaseModifier> GetJson()
    {
        return new JsonKruztumShadowFieldEnemiesEnhancement( this );
    }

    /// <summary>
    /// Copies damageChangeModifier again, even though the base class also stores it.
    /// </summary>
    public class JsonKruztumShadowFieldEnemiesEnhancement : JsonChangeAnyDamageRecievedEffect
    {
        public JsonKruztumShadowFieldEnemiesEnhancement()
        {
        }

        public JsonKruztumShadowFieldEnemiesEnhancement( KruztumShadowFieldEnemiesEnhancement modifier) : base( modifier )
        {
            if( modifier != null )
            {
                this.damageChangeModifier = modifier.damageChangeModifier;
            }
        }

        public override BaseModifier BuildOriginal()
        {
            return new KruztumShadowFieldEnemiesEnhancement( this );
        }
    }
}
